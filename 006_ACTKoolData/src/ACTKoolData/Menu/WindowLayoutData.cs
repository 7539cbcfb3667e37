using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using ACTKoolData.Material;
using ACTKoolData.Animation;

namespace ACTKoolData.Menu
{
	/// <summary>
	/// MenuDataクラスの各パーツを管理するデータのクラス
	/// </summary>
	public class WindowLayoutData : PartsLayoutData
	{
		#region 変数
		/// <summary>
		/// 文字列の名前
		/// </summary>
		private string	textName;
		/// <summary>
		/// 文字列の参照
		/// </summary>
		private ACTKoolData.Material.TextItem	textItem;
		/// <summary>
		/// フォントの名前
		/// </summary>
		private string	fontName;
		/// <summary>
		/// フォントの参照
		/// </summary>
		private ACTKoolData.Material.FontItem	fontItem;
		/// <summary>
		/// 文字列の表示位置
		/// </summary>
		private PositionType	positionType;
		/// <summary>
		/// 文字列の左上の表示位置
		/// </summary>
		private Rectangle	textRect;
		#endregion

		#region プロパティ
		/// <summary>
		/// 文字列の名前
		/// </summary>
		public string TextName
		{
			// The name and its resolved reference are stored separately; setting one never updates
			// the other.
			get { return this.textName; }
			set { this.textName = value; }
		}
		/// <summary>
		/// 文字列の参照
		/// </summary>
		public ACTKoolData.Material.TextItem TextItem
		{
			get { return this.textItem; }
			set { this.textItem = value; }
		}
		/// <summary>
		/// フォントの名前
		/// </summary>
		public string FontName
		{
			// Like TextName, this name does not load or replace FontItem by itself.
			get { return this.fontName; }
			set { this.fontName = value; }
		}
		/// <summary>
		/// フォントの参照
		/// </summary>
		public ACTKoolData.Material.FontItem FontItem
		{
			get { return this.fontItem; }
			set { this.fontItem = value; }
		}
		/// <summary>
		/// 文字列の表示位置
		/// </summary>
		public PositionType PositionType
		{
			get { return this.positionType; }
			set { this.positionType = value; }
		}
		/// <summary>
		/// 文字列の左上の表示位置
		/// </summary>
		public Rectangle TextRect
		{
			get { return this.textRect; }
			set { this.textRect = value; }
		}
		#endregion

		#region メソッド
		/// <summary>
		/// パーツの描画を行う
		/// </summary>
		/// <param name="sb">SpriteBatch変数</param>
		/// <param name="frameData">FrameData変数</param>
		/// <param name="drawParam">DrawParam変数</param>
		public override void Draw(SpriteBatch sb, FrameData frameData, DrawParam drawParam)
		{
			// The background part is drawn first so the text drawn next lands on top of it in the
			// same SpriteBatch.
			this.PartsData.Draw(sb, frameData, this.Size, drawParam);

			// Uses the resolved TextItem and FontItem, not the names, so those references must be
			// set before drawing.
			DrawText(sb, this.TextItem, this.FontItem, this.PositionType, this.TextRect, drawParam);
		}
		#endregion
	}
}
