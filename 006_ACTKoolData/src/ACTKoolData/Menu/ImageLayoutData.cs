/*
 * Describes an image part in a menu layout that can also draw a text item with a font, either in
 * place or, on a map layout, at a player position. Asset names are kept alongside the text and
 * font items loaded at run time, and text is drawn only when both items are set. Draw renders the
 * part and, off the map, its text. DrawPlayer draws the text on the map, and
 * CalcDrawPlayerLocation scales a tile-based position into this layout's size.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ACTKoolData.Animation;
using ACTKoolData.Material;

namespace ACTKoolData.Menu
{
	/// <summary>
	/// イメージレイアウトのフォーマットデータクラス
	/// </summary>
	public class ImageLayoutData : PartsLayoutData
	{
		/// <summary>テキストの文章のアセットネーム</summary>
		private string textName;
		/// <summary>テキストの文章（実行時ロード）</summary>
		private TextItem textItem;
		/// <summary>フォントのアセットネーム</summary>
		private string fontName;
		/// <summary>フォント（実行時ロード）</summary>
		private FontItem fontItem;
		/// <summary>マップ上かどうか</summary>
		private bool forMap;
		/// <summary>テキストの文章のアセットネームの取得/設定</summary>
		public string TextName
		{
			get { return this.textName; }
			set { this.textName = value; }
		}

		/// <summary>テキストの文章の取得/設定</summary>
		public TextItem TextItem
		{
			get { return this.textItem; }
			set { this.textItem = value; }
		}

		/// <summary>フォントのアセットネームの取得/設定</summary>
		public string FontName
		{
			get { return this.fontName; }
			set { this.fontName = value; }
		}

		/// <summary>フォントの取得/設定</summary>
		public FontItem FontItem
		{
			get { return this.fontItem; }
			set { this.fontItem = value; }
		}

		/// <summary>マップ上かどうか</summary>
		public bool ForMap
		{
			get { return this.forMap; }
			set { this.forMap = value; }
		}

		/// <summary>
		/// 描画
		/// </summary>
		/// <param name="sb">スプライトバッチ</param>
		/// <param name="frameData">フレームデータ</param>
		/// <param name="drawParam">描画パラメータ</param>
		public override void Draw(SpriteBatch sb, FrameData frameData, DrawParam drawParam)
		{
			// The part itself is always drawn, sized to this layout's Size, and the text is
			// layered over it at the origin.
			this.PartsData.Draw(sb, frameData, this.Size, drawParam);
			if (!this.ForMap && this.TextItem != null && this.FontItem != null)
				this.FontItem.DirectDraw(sb, this.TextItem, Vector2.Zero, drawParam);
		}

		/// <summary>
		/// マップレイアウトでのプレイヤー描画
		/// </summary>
		/// <param name="sb">スプライトバッチ</param>
		/// <param name="playerLocation">プレイヤーの描画位置</param>
		/// <param name="drawParam">描画パラメータ</param>
		public void DrawPlayer(SpriteBatch sb, Vector2 playerLocation, DrawParam drawParam)
		{
			// This is the reverse of Draw's check, so when both items are set, each text is drawn
			// by exactly one of the two methods, depending on ForMap.
			if (!this.ForMap || this.TextItem == null || this.FontItem == null)
				return;
			this.FontItem.DirectDraw(sb, this.TextItem, playerLocation, drawParam);
		}

		/// <summary>
		/// 実際の描画位置を計算する
		/// </summary>
		/// <param name="playerLocation">プレイヤーの描画位置</param>
		/// <param name="tileSize">タイルサイズ</param>
		/// <param name="tileCount">タイル数</param>
		/// <returns>実際の描画位置</returns>
		public Vector2 CalcDrawPlayerLocation(Vector2 playerLocation, Vector2 tileSize, Vector2 tileCount)
		{
			// Converts the pixel position into a tile position and then divides it by 1.125.
			// Example: X 180 with a tile width of 20 gives 9 tiles, and then 8.
			float oldPlayerLocationX = ((playerLocation.X / tileSize.X) / 1.125f);
			float oldPlayerLocationY = ((playerLocation.Y / tileSize.Y) / 1.125f);
			// 高解像度（2560x1440）を考慮して、+2にしている。
			float tileSizeX = this.Size.X / (tileCount.X + 2);
			// Each tile gets Size divided by the tile count plus two. Example: a width of 400 with
			// 8 tiles gives 40 per tile, so the 8 from above becomes an X of 320.
			float tileSizeY = this.Size.Y / (tileCount.Y + 2);
			return new Vector2(oldPlayerLocationX * tileSizeX, oldPlayerLocationY * tileSizeY);
		}
	}
}
