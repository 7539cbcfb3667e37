/*
 * Draws a full-screen overlay in one color that fades over WipeTime seconds. BeginWipe sets the
 * type and color and starts a countdown, Update shortens the countdown each frame, and Draw turns
 * the remaining time into the overlay's alpha and stretches a 1×1 white texture across the
 * viewport. Initialize must run before Draw so that the texture exists.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ACTKoolData.PlugIn;

namespace ACTKoolData
{
    /// <summary>
    /// ワイプ
    /// </summary>
    public class Wiper
    {
        /// <summary>
        /// ワイプ時間
        /// </summary>
        static readonly int WipeTime = 1;

        /// <summary>
        /// 白テクスチャ
        /// </summary>
        Texture2D wipeTexture;
        /// <summary>
        /// ワイプの矩形
        /// </summary>
        Rectangle wipeRect;
        /// <summary>
        /// ワイプ経過時間
        /// </summary>
        TimeSpan wipeTime;
        /// <summary>
        /// ワイプの色
        /// </summary>
        Color wipeColor;

        /// <summary>
        /// ワイプ種別
        /// </summary>
        public WipeType WipeType { get; private set; }
        /// <summary>
        /// 画面効果中はTrue
        /// </summary>
        public bool Wipe { get { return WipeType != WipeType.None && wipeTime != TimeSpan.Zero; } }
        /// <summary>
        /// ワイプ率
        /// </summary>
        public float WipePercent
        {
            get
            {
                // The remaining share of the wipe, from 0 to 100; e.g. 0.25 s left of 1 s gives
                // 25.
                return (float)wipeTime.TotalSeconds / WipeTime * 100.0f;
            }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Initialize(GraphicsDevice graphicsDevice)
        {
            // A single white pixel, tinted by wipeColor at draw time, is enough to fill any
            // rectangle.
            this.wipeTexture = new Texture2D(graphicsDevice, 1, 1, false, SurfaceFormat.Color);
            this.wipeTexture.SetData(new Color[] { Color.White });
            this.wipeRect = Rectangle.Empty;
        }

        /// <summary>
        /// ワイプ開始
        /// </summary>
        /// <param name="wipeType">化面効果種別</param>
        /// <param name="wipeEffectType">化面効果の色種別</param>
        public void BeginWipe(WipeType wipeType, WipeEffectType wipeEffectType)
        {
            this.WipeType = wipeType;
            // The countdown restarts at the full duration.
            wipeTime = new TimeSpan(0, 0, WipeTime);
            // Effect types other than Black and White keep the previous color.
            switch (wipeEffectType)
            {
                case PlugIn.WipeEffectType.Black: wipeColor = Color.Black; break;
                case PlugIn.WipeEffectType.White: wipeColor = Color.White; break;
            }
        }
        /// <summary>
        /// ワイプ終了
        /// </summary>
        public void EndWipe()
        {
            // This is what removes a finished FadeOut, which would otherwise keep covering the
            // screen.
            this.WipeType = WipeType.None;
            wipeTime = TimeSpan.Zero;
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="elapsedGameTime">上回からの経過時間</param>
        public void Update(TimeSpan elapsedGameTime)
        {
            if (TimeSpan.Zero < wipeTime)
            {
                wipeTime -= elapsedGameTime;
                // Clamped to zero so that WipePercent never goes negative.
                if (wipeTime.Ticks < 0)
                    wipeTime = TimeSpan.Zero;
            }
        }

        /// <summary>
        /// 描画
        /// </summary>
        /// <param name="sb">スプライト・バッチ</param>
        public void Draw(SpriteBatch sb)
        {
            // E.g. 25 percent gives (byte)(25 × 255 / 100) = 63.
            byte alpha = (byte)(WipePercent * byte.MaxValue / 100);
            switch (this.WipeType)
            {
                case WipeType.FadeIn:
                    // FadeIn starts fully covered at 255 and clears as time runs out, reaching 0
                    // at the end.
                    wipeColor.A = alpha;
                    break;
                case WipeType.FadeOut:
                    // FadeOut is the inverse: 0 at the start and 255 once the countdown ends, so a
                    // finished FadeOut stays fully opaque; e.g. 25 percent left gives 192.
                    wipeColor.A = (byte)(byte.MaxValue - alpha);
                    break;
                default:
                    wipeColor.A = 0;
                    break;
            }
            // Nothing is drawn at zero alpha, which includes the end of a FadeIn and the None
            // type.
            if (0 < wipeColor.A)
            {
                // Draw opens and closes its own batch, so it must be called outside any other
                // Begin/End pair on the same SpriteBatch. NonPremultiplied blending uses the
                // straight alpha set on wipeColor.
                sb.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                // The rectangle stays at the origin and is resized to the current viewport on each
                // draw.
                this.wipeRect.Width = sb.GraphicsDevice.Viewport.Width;
                this.wipeRect.Height = sb.GraphicsDevice.Viewport.Height;
                sb.Draw(this.wipeTexture, this.wipeRect, wipeColor);
                sb.End();
            }
        }
    }
}
