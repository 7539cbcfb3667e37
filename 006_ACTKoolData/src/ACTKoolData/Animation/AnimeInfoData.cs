/*
 * Holds one animation sheet: a texture split into an equal grid of patterns, plus loop settings
 * and a flag that anchors drawing at the pattern's bottom centre. The texture name and the divide
 * counts can be set first and the texture itself later; until the texture is set, the pattern size
 * reads as zero and Draw does nothing. GetPatternRect turns a frame's grid cell into a source
 * rectangle on the texture. Draw then merges the frame's draw parameters with the overall ones and
 * hands the result to SpriteBatch.Draw.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ACTKoolData.Animation
{
    /// <summary>
    /// アニメーションの画像(縦横に区切ったパターン)の情報です。
    /// </summary>
    public class AnimeInfoData
    {
        /// <summary>
        /// When true, DrawBaseOffset shifts drawing so the given position marks the foot of the
        /// pattern rather than its top-left corner.
        /// </summary>
        private bool character;
        /// <summary>
        /// キャラクターかを取得または設定します。キャラクターは足元(パターンの下辺の中央)を基準に描画します。
        /// </summary>
        public bool Character
        {
            get { return this.character; }
            set { this.character = value; }
        }

        /// <summary>
        /// The sign matters: any negative value means endless repeating, which InfinityLoop
        /// reports. Zero and positive values are kept as counts.
        /// </summary>
        private int loopCount;
        /// <summary>
        /// 繰り返し回数を取得または設定します。負の時は無限です。
        /// </summary>
        public int LoopCount
        {
            get { return this.loopCount; }
            set { this.loopCount = value; }
        }

        private bool turnLoop;
        /// <summary>
        /// 折り返して繰り返すかを取得または設定します。
        /// </summary>
        public bool TurnLoop
        {
            get { return this.turnLoop; }
            set { this.turnLoop = value; }
        }

        /// <summary>
        /// 無限に繰り返すかを取得します。
        /// </summary>
        public bool InfinityLoop
        {
            // Derived from loopCount alone, so setting LoopCount to -1 is how endless looping is
            // switched on.
            get { return this.loopCount < 0; }
        }

        private string textureName;
        /// <summary>
        /// テクスチャ名を取得または設定します。
        /// </summary>
        public string TextureName
        {
            get { return this.textureName; }
            set { this.textureName = value; }
        }

        /// <summary>
        /// X is the number of columns and Y the number of rows. Values below 1 are read as 1 when
        /// the pattern size is worked out.
        /// </summary>
        private Point divideSize;
        /// <summary>
        /// テクスチャの横と縦の分割数を取得または設定します。
        /// </summary>
        public Point DivideSize
        {
            get { return this.divideSize; }
            set { this.divideSize = value; }
        }

        private Texture2D texture;
        /// <summary>
        /// テクスチャを取得または設定します。
        /// </summary>
        public Texture2D Texture
        {
            get { return this.texture; }
            set { this.texture = value; }
        }

        /// <summary>
        /// パターン1つの幅を取得します。
        /// </summary>
        public int PatternWidth
        {
            // Integer division floors the result, so any leftover pixels at the right edge are
            // never sampled. For example, a 130-pixel-wide texture with X = 4 gives patterns 32
            // pixels wide.
            get { return this.texture == null ? 0 : this.texture.Width / Math.Max(1, this.divideSize.X); }
        }

        /// <summary>
        /// パターン1つの高さを取得します。
        /// </summary>
        public int PatternHeight
        {
            get { return this.texture == null ? 0 : this.texture.Height / Math.Max(1, this.divideSize.Y); }
        }

        /// <summary>
        /// 描画の基準位置からパターンの左上までのずれを取得します。
        /// </summary>
        public Vector2 DrawBaseOffset
        {
            // Only characters get an offset. A 32x48 pattern gives (-16, -48), which puts the foot
            // point at the draw position; integer division rounds an odd width down.
            get { return this.character ? new Vector2(-this.PatternWidth / 2, -this.PatternHeight) : Vector2.Zero; }
        }

        /// <summary>
        /// 描画できるかを取得します。
        /// </summary>
        public bool IsDraw
        {
            get { return this.texture != null; }
        }

        /// <summary>
        /// フレームのパターンのテクスチャ上の範囲を取得します。
        /// </summary>
        /// <param name="frameData">フレームデータです。</param>
        /// <returns>パターンの範囲を返します。</returns>
        public Rectangle GetPatternRect(FrameData frameData)
        {
            int width = this.PatternWidth;
            int height = this.PatternHeight;
            // The grid cell times the pattern size gives the top-left corner. Cell (2,1) with
            // 32x48 patterns gives the rectangle (64, 48, 32, 48). The cell is not checked against
            // the divide counts.
            return new Rectangle(frameData.PatternPos.X * width, frameData.PatternPos.Y * height, width, height);
        }

        /// <summary>
        /// フレームのパターンを描画します。フレームの変形(中心、拡大、回転)をしてから全体の描画パラメータを掛けます。
        /// </summary>
        /// <param name="sb">SpriteBatchです。</param>
        /// <param name="frameData">フレームデータです。</param>
        /// <param name="frameDrawParam">フレームの描画パラメータです。</param>
        /// <param name="drawParam">全体の描画パラメータです。</param>
        /// <param name="layerDepth">描画の深度です。</param>
        public void Draw(SpriteBatch sb, FrameData frameData, DrawParam frameDrawParam, DrawParam drawParam, float layerDepth)
        {
            // Without a texture there is no pattern size, so drawing stops here.
            if (!this.IsDraw) return;
            Color color = frameDrawParam.Color;
            // The frame colour is multiplied in place by the overall colour, so each colour tints
            // the other.
            Util.MultiplyColor(ref color, ref drawParam.Color);
            SpriteEffects effects = SpriteEffects.None;
            // The two flip flags combine by XOR: a flip on only one side flips the image, and
            // flips on both sides cancel out.
            if (frameDrawParam.HorzReverse != drawParam.HorzReverse) effects |= SpriteEffects.FlipHorizontally;
            if (frameDrawParam.VertReverse != drawParam.VertReverse) effects |= SpriteEffects.FlipVertically;
            // The frame centre is added to the position and also given as the origin, so scaling
            // and rotation turn around that centre while its top-left stays at the two offsets.
            // Rotations are summed in degrees and converted to radians, and the scales are
            // multiplied.
            sb.Draw(this.texture, drawParam.Offset + frameDrawParam.Offset + frameDrawParam.Center, this.GetPatternRect(frameData), color,
                MathHelper.ToRadians(frameDrawParam.Rotate + drawParam.Rotate), frameDrawParam.Center, frameDrawParam.Scale * drawParam.Scale, effects, layerDepth);
        }
    }
}
