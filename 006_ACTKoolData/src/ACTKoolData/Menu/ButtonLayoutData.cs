using ACTKoolData.Animation;
using ACTKoolData.Material;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ACTKoolData.Menu
{
	/// <summary>
	/// ボタンレイアウトのデータクラスです。
	/// </summary>
	public class ButtonLayoutData : PartsLayoutData
	{
		#region プロパティ

		/// <summary>
		/// 表示テキストデータの名前を取得または設定します。
		/// </summary>
		public string TextName { get; set; }

		/// <summary>
		/// 表示テキストデータのインスタンスを取得または設定します。
		/// </summary>
		public TextItem TextItem { get; set; }

		/// <summary>
		/// 使用フォント名を取得または設定します。
		/// </summary>
		public string FontName { get; set; }

		/// <summary>
		/// 使用フォントのインスタンスを取得または設定します。
		/// </summary>
		public FontItem FontItem { get; set; }

		/// <summary>
		/// 表示位置の種類を取得または設定します。
		/// </summary>
		public PositionType PositionType { get; set; }

		/// <summary>
		/// テキストを描画する矩形情報を取得または設定します。
		/// </summary>
		public Rectangle TextRect { get; set; }

		/// <summary>
		/// ボタンの種類を取得または設定します。
		/// </summary>
		public ButtonType LinkButtonType { get; set; }

		#endregion

		#region メソッド

		/// <summary>
		/// 自身を指定したフレームデータで描画します。
		/// </summary>
		/// <param name="sb">描画に使用するスプライトバッチ。</param>
		/// <param name="frameData">描画に使用するフレームデータ。</param>
		/// <param name="drawParam">描画時に適用する各パラメータ。</param>
		public override void Draw(SpriteBatch sb, FrameData frameData, DrawParam drawParam)
		{
			// フレームを適応して描画
			PartsData.Draw(sb, frameData, Size, drawParam);

			// テキストを描画する
			DrawText(sb, TextItem, FontItem, PositionType, TextRect, drawParam);
		}

		#endregion
	}
}
