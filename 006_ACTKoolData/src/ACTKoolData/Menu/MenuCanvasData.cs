namespace ACTKoolData.Menu
{
	using ACTKoolData.Animation;
	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Content;
	using Microsoft.Xna.Framework.Graphics;
	using System.Collections.Generic;

	/// <summary>
	/// キャンバスのデータです。
	/// </summary>
	public class MenuCanvasData
	{
		#region メンバ変数

		/// <summary>
		/// 行数を取得または設定します。
		/// つまり縦です。
		/// </summary>
		private int row;

		/// <summary>
		/// 列数を取得または設定します。
		/// つまり横です。
		/// あくまで、場所の位置に過ぎません。
		/// </summary>
		private int column;

		/// <summary>
		/// コンテント キャンバス レイアウト データ リストを取得または設定します。
		/// </summary>
		private List<ContentCanvasLayoutData> contentCanvasLayoutDataList;

		/// <summary>
		/// キャンバス レイアウト データの配列を取得または設定します。
		/// </summary>
		private CanvasLayoutData[,] canvasLayoutDatas;

		/// <summary>
		/// カーソル レイアウト データ ディクショナリーを取得または設定します。
		/// </summary>
		private System.Collections.Generic.Dictionary<string, CursorLayoutData> cursorLayoutDataDic;

		#endregion

		#region 公開プロパティ

		/// <summary>
		/// 行数を取得または設定します。
		/// つまり縦カウントです。
		/// </summary>
		public int CanvasLineCount { get { return this.row; } set { this.row = value; } }

		/// <summary>
		/// 列数を取得または設定します。
		/// つまり横カウントです。
		/// あくまで、場所の位置に過ぎません。
		/// </summary>
		public int CanvasColumnCount { get { return this.column; } set { this.column = value; } }

		/// <summary>
		/// コンテント キャンバス レイアウト データ リストを取得または設定します。
		/// </summary>
		public List<ContentCanvasLayoutData> ContentCanvasLayoutDataList { get { return this.contentCanvasLayoutDataList; } set { this.contentCanvasLayoutDataList = value; } }

		/// <summary>
		/// キャンバス レイアウト データの配列を取得または設定します。
		/// </summary>
		[ContentSerializerIgnore]
		public CanvasLayoutData[,] CanvasLayoutDatas { get { return this.canvasLayoutDatas; } set { this.canvasLayoutDatas = value; } }

		/// <summary>
		/// カーソル レイアウト データ ディクショナリーを取得または設定します。
		/// </summary>
		[ContentSerializerIgnore]
		public Dictionary<string, CursorLayoutData> CursorLayoutDataDic { get { return this.cursorLayoutDataDic; } set { this.cursorLayoutDataDic = value; } }
			
		#endregion

		#region 公開メソッド

		/// <summary>
		/// キー文字列に対応するカーソル レイアウト データを取得します。
		/// </summary>
		/// <param name="key">キーを表す文字列です。</param>
		/// <returns>カーソル レイアウト データです。</returns>
		public CursorLayoutData GetCursorLayoutData(string key)
		{
			// CursorLayoutDataDic is marked ContentSerializerIgnore, so content loading never
			// fills it. It must be assigned after loading for this lookup to use it.
			// CanvasLayoutDatas is ignored by the serializer in the same way.
			return Util.GetData<CursorLayoutData>(this.CursorLayoutDataDic, key);
		}
	
		#endregion
	}
}
