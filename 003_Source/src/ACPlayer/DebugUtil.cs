/*
 * Keeps static debug drawing state and draws a translucent safe-area guide over the viewport.
 * Initialize must run before any DrawSafeArea call, because the drawing code paints with the
 * one-pixel white texture that Initialize creates. The parameterless DrawSafeArea paints a red
 * band outside the centred 90% area and a green band between the 90% and 80% areas, using the
 * four-rectangle overload for each band.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ACPlayer
{
    /// <summary>
	/// デバッグ用クラス
	/// </summary>
	public static class DebugUtil
    {
        /// <summary>
		/// 当たり判定テクスチャ
		/// </summary>
		public static Texture2D CollisionTexture
		{
			get;
			private set;
		}

		/// <summary>
		/// 当たり判定を表示するか
		/// </summary>
		public static bool DrawCollision
		{
			get;
			set;
		}

		/// <summary>
		/// セーフエリア表示
		/// </summary>
		public static bool IsDrawSafeArea
		{
			get;
			set;
		}

		#region 初期化

		/// <summary>
		/// デバッグ用クラスを初期化する
		/// </summary>
		/// <param name="acPlayerEngine">ACプレイヤーエンジン</param>
		public static void Initialize(ACPlayerEngine acPlayerEngine)
		{
			// アニメーションの境界線を描画するテクスチャ
			if (CollisionTexture == null)
			{
				// The texture is created only while it is null, so repeated Initialize calls reuse
				// it. A single white pixel stretched over a rectangle and tinted by the Draw
				// colour gives a solid fill of any colour.
				CollisionTexture = new Texture2D(acPlayerEngine.Game.GraphicsDevice, 1, 1, false, SurfaceFormat.Color);
				CollisionTexture.SetData(new Color[] { Color.White });
			}

			// 初期状態では安全なエリアを表示する
			IsDrawSafeArea = true;
		}

		#endregion

		#region 安全なエリアの描画

		/// <summary>
		/// 安全エリア色
		/// </summary>
		static Color actionSafeAreaColor = new Color(Color.Green, 128);

		/// <summary>
		/// 非表示エリア色
		/// </summary>
		static Color hideSafeAreaColor = new Color(Color.Red, 128);

		/// <summary>
		/// 安全エリアを描画する
		/// </summary>
		/// <param name="sb">SpriteBatch</param>
		/// <param name="rect">描画サイズ</param>
		/// <param name="safeAreaWidth">安全エリア横幅</param>
		/// <param name="safeAreaHeight">安全エリア縦幅</param>
		/// <param name="safeAreaColor">安全エリア色</param>
		public static void DrawSafeArea(SpriteBatch sb, Rectangle rect, int safeAreaWidth, int safeAreaHeight, Color safeAreaColor)
		{
			Rectangle helpRect = rect;
			// Top and bottom bands share one height, half of the leftover height: a 720-high rect
			// with a 648 safe height gives 36, drawn at rect.Y and at rect.Bottom - 36.
			helpRect.Height = (helpRect.Height - safeAreaHeight) / 2;
			sb.Draw(CollisionTexture, helpRect, null, safeAreaColor, 0, Vector2.Zero, SpriteEffects.None, 0);
			helpRect.Y = rect.Bottom - helpRect.Height;
			sb.Draw(CollisionTexture, helpRect, null, safeAreaColor, 0, Vector2.Zero, SpriteEffects.None, 0);

			// Side bands fill the gap between the top and bottom bands. Width is still the full
			// rect width here, so 1280 with a 1152 safe width gives 64-wide bands that are 648
			// high.
			helpRect.Y = rect.Top + helpRect.Height;
			helpRect.Width = (helpRect.Width - safeAreaWidth) / 2;
			helpRect.Height = safeAreaHeight;
			sb.Draw(CollisionTexture, helpRect, null, safeAreaColor, 0, Vector2.Zero, SpriteEffects.None, 0);
			helpRect.X = rect.Right - helpRect.Width;
			sb.Draw(CollisionTexture, helpRect, null, safeAreaColor, 0, Vector2.Zero, SpriteEffects.None, 0);
		}

		/// <summary>
		/// 安全エリアを描画する
		/// </summary>
		/// <param name="sb">SpriteBatch</param>
		public static void DrawSafeArea(SpriteBatch sb)
		{
			int width = sb.GraphicsDevice.Viewport.Width;
			int height = sb.GraphicsDevice.Viewport.Height;
			// Integer percentages, so 1280x720 gives 1152x648, and odd sizes round down.
			int safeAreaWidth = width * 90 / 100;
			int safeAreaHeight = height * 90 / 100;
			Rectangle rect = new Rectangle(0, 0, width, height);

			// Begin and End are called here, so the batch must not already be inside its own
			// Begin/End pair.
			sb.Begin();

			DrawSafeArea(sb, rect, safeAreaWidth, safeAreaHeight, hideSafeAreaColor);
			// The rect shrinks to the centred 90% area, so the second call paints only the ring
			// between 90% and 80%. For 720 high the 648 area holds a 576 inner area, giving
			// 36-pixel green bands.
			rect.X = (width - safeAreaWidth) / 2;
			rect.Y = (height - safeAreaHeight) / 2;
			rect.Width = safeAreaWidth;
			rect.Height = safeAreaHeight;
			DrawSafeArea(sb, rect, width * 80 / 100, height * 80 / 100, actionSafeAreaColor);

			sb.End();
		}

		#endregion
	}
}
