namespace ACTKoolData.Menu
{
	using ACTKoolData.Animation;
	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Content;
	using Microsoft.Xna.Framework.Graphics;

	/// <summary>
	/// スタックのパーツのレイアウトデータです。
	/// </summary>
	public class ContentPartsLayoutData : PartsLayoutData
	{
		#region 公開プロパティ

		/// <summary>
		/// メモリの名前を取得または設定します。
		/// </summary>
		[ContentSerializer(Optional = true)]
		public string MemoryName { get; set; }

		/// <summary>
		/// 最大値のメモリの名前を取得または設定します。
		/// </summary>
		[ContentSerializer(Optional = true)]
		public string MaxMemoryName { get; set; }

		/// <summary>
		/// テキストの名前を取得または設定します。
		/// </summary>
		[ContentSerializer(Optional = true)]
		public string TextName { get; set; }

		/// <summary>
		/// 文字書式の名前を取得または設定します。
		/// </summary>
		[ContentSerializer(Optional = true)]
		public string FontName { get; set; }

		/// <summary>
		/// 基準点の種類を取得または設定します。
		/// </summary>
		[ContentSerializer(Optional = true)]
		public PositionType PositionType { get; set; }

		/// <summary>
		/// オフセットを取得または設定します。
		/// </summary>
		[ContentSerializer(Optional = true)]
		public Point Offset { get; set; }

		/// <summary>
		/// ゼロを反映するかどうかを取得または設定します。
		/// </summary>
		[ContentSerializer(Optional = true)]
		public bool ZeroSet { get; set; }

		/// <summary>
		/// コンマで句切るかどうかを取得または設定します。
		/// </summary>
		[ContentSerializer(Optional = true)]
		public bool CommaFormat { get; set; }

		/// <summary>
		/// 桁を選択するかどうかを取得または設定します。
		/// </summary>
		[ContentSerializer(Optional = true)]
		public bool SelectPlace { get; set; }

		/// <summary>
		/// 桁を取得または設定します。
		/// </summary>
		[ContentSerializer(Optional = true)]
		public int Place { get; set; }

		/// <summary>
		/// マップ用の文字書式かどうかを取得または設定します。
		/// </summary>
		[ContentSerializer(Optional = true)]
		public bool ForMap { get; set; }

		/// <summary>
		/// リンク先の機能のパーツの項目を取得または設定します。
		/// </summary>
		[ContentSerializer(Optional = true)]
		public ButtonType LinkButtonType { get; set; }

		/// <summary>
		/// パーツデータ ディクショナリーを取得または設定します。
		/// </summary>
		[ContentSerializerIgnore]
		public System.Collections.Generic.Dictionary<string, PartsData> PartsDataDic { get; set; }

		#endregion

		#region コンストラクタ

		/// <summary>
		/// スタックのパーツのレイアウトデータの新しいインスタンスを生成します。
		/// </summary>
		public ContentPartsLayoutData()
		{
			// Optional members absent from the content keep their constructor values, so these
			// four names read as empty strings, never null, when omitted. The chained assignment
			// runs right to left and gives every one string.Empty. Unset flags read false, Place
			// zero, and both enums their zero member. PartsDataDic is skipped by the serializer,
			// so it stays null until code outside the loader assigns it.
			this.FontName = this.TextName = this.MaxMemoryName = this.MemoryName = string.Empty;
		}

		#endregion

		#region 公開メソッド

		/// <summary>
		/// レイアウトを描画します。
		/// </summary>
		/// <param name="sb">2D 描画を提供
		/// します。</param>
		/// <param name="frameData">フレーム データです。</param>
		/// <param name="drawParam">描画パラメータです。</param>
		public override void Draw(
			SpriteBatch sb, FrameData frameData, DrawParam drawParam)
		{
		}

		#endregion
	}
}
