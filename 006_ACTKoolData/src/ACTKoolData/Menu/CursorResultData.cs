namespace ACTKoolData.Menu
{
	using Microsoft.Xna.Framework.Content;

	/// <summary>
	/// カーソルによる選択結果を表すデータです。
	/// </summary>
	public class CursorResultData
	{
		#region 公開プロパティ

		/// <summary>
		/// 結果の種類を取得または設定します。
		/// </summary>
		public CursorResultType ResultType { get; set; }

		/// <summary>
		/// 選択カーソル レイアウト データの名前を取得または設定します。
		/// </summary>
		[ContentSerializer(Optional = true)]
		public string SelectCursorLayoutName { get; set; }

		/// <summary>
		/// 選択カーソル レイアウト データを取得または設定します。
		/// </summary>
		[ContentSerializerIgnore]
		public CursorLayoutData SelectCursorLayoutData { get; set; }

		#endregion

		#region コンストラクタ

		/// <summary>
		/// カーソルによる選択結果を表すデータの新しいインスタンスを
		/// 生成します。
		/// </summary>
		public CursorResultData()
		{
			// An omitted name reads as empty, not null. SelectCursorLayoutData is never serialized
			// and stays null until it is resolved elsewhere.
			this.SelectCursorLayoutName = string.Empty;
		}

		#endregion
	}
}
