/*
 * Draws a menu part from one texture pattern as nine pieces sized to fill an area: InfoData's
 * Left, Right, Top and Bottom borders split the source into four corners, four edges and a center.
 * Draw works out the inner span on screen and in the source, then either tiles the edges and
 * center through DrawPartsDivideW, DrawPartsDivideH and DrawPartsDivideWH when LoopPaste is set,
 * or stretches each once through DrawPartsScale. Corners are drawn last at source size in both
 * modes. The texture, pattern rectangle and draw flag come from AnimeInfoData on the MenuMaterial
 * base.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using ACTKoolData.Animation;

namespace ACTKoolData.Menu
{
    /// <summary>
    /// メニュー画面上のパーツが使用するデータクラス。
    /// </summary>
    public class PartsData : MenuMaterial
    {
        #region パーツのタイプを表すフィールド

        private PartsType partsType;
        /// <summary>
        /// パーツの種類を取得または設定します。
        /// </summary>
        public PartsType PartsType
        {
            get { return this.partsType; }
            set { this.partsType = value; }
        }

        #endregion

        #region ステータス情報を表すフィールド

        private Dictionary<StatusType, StatusData> contentStatusDataDic;
        /// <summary>
        /// ステータスの種別を識別する列挙型をキーに、ステータス情報を値に持つ辞書を取得または設定します。
        /// </summary>
        public Dictionary<StatusType, StatusData> ContentStatusDataDic
        {
            get { return this.contentStatusDataDic; }
            set { this.contentStatusDataDic = value; }
        }

        #endregion

        #region パーツ情報を持つ補助クラスのフィールド

        /// <summary>
        /// Draw reads its four border widths and its LoopPaste, HorzDivide and VertDivide flags
        /// without a null check, so this must be assigned before Draw is called.
        /// </summary>
        private PartsInfoData infoData;
        /// <summary>
        /// パーツの情報を分割するための補助データクラスを取得または設定します。
        /// </summary>
        public PartsInfoData InfoData
        {
            get { return this.infoData; }
            set { this.infoData = value; }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// 横に分割してパーツを描画します。
        /// </summary>
        /// <param name="sb">描画に使用する SpriteBatch。</param>
        /// <param name="position">描画位置。</param>
        /// <param name="cnt">分割数。</param>
        /// <param name="rest">余り。</param>
        /// <param name="texRect">テクスチャから画像を切り取る矩形情報。</param>
        /// <param name="color">描画する色。</param>
        /// <param name="effects">描画対象に適応させる効果（反転処理）。</param>
        private void DrawPartsDivideW(SpriteBatch sb, Vector2 position, int cnt, int rest,
            Rectangle texRect, Color color, SpriteEffects effects)
        {
            // A source rectangle with no area draws nothing, which also covers a border of zero
            // width on that side.
            if (texRect.Width <= 0 || texRect.Height <= 0) return;

            // Draws cnt whole tiles side by side, each moving X by the tile width; position is a
            // struct copy, so the caller's vector does not move.
            for(int i = 0; i < cnt; i++)
            {
                sb.Draw(AnimeInfoData.Texture, position, texRect, color, 0.0f, Vector2.Zero, 1.0f, effects, 1.0f);

                position.X += texRect.Width;
            }

            // rest is the leftover width, e.g. a 50-pixel span with 16-pixel tiles gives cnt 3 and
            // rest 2, so a last tile cropped to the leftmost 2 pixels of texRect finishes the
            // span.
            if(0 < rest)
            {
                // 余り分。余りが無いと0になってしまい引っかかる。
                texRect.Width = rest;
                sb.Draw(AnimeInfoData.Texture, position, texRect, color, 0.0f, Vector2.Zero, 1.0f, effects, 1.0f);
            }
        }

        /// <summary>
        /// 縦に分割してパーツを描画します。
        /// </summary>
        /// <param name="sb">描画に使用する SpriteBatch。</param>
        /// <param name="position">描画位置。</param>
        /// <param name="cnt">分割数。</param>
        /// <param name="rest">余り。</param>
        /// <param name="texRect">テクスチャから画像を切り取る矩形情報。</param>
        /// <param name="color">描画する色。</param>
        /// <param name="effects">描画対象に適応させる効果（反転処理）。</param>
        private void DrawPartsDivideH(SpriteBatch sb, Vector2 position, int cnt, int rest,
            Rectangle texRect, Color color, SpriteEffects effects)
        {
            if (texRect.Width <= 0 || texRect.Height <= 0) return;

            // Same as the horizontal version but stacks tiles downward; the remainder tile keeps
            // the top rows of texRect, cropped to rest pixels high.
            for (int i = 0; i < cnt; i++)
            {
                sb.Draw(AnimeInfoData.Texture, position, texRect, color, 0.0f, Vector2.Zero, 1.0f, effects, 1.0f);

                position.Y += texRect.Height;
            }

            if (0 < rest)
            {
                // 余り分。余りが無いと0になってしまい引っかかる。
                texRect.Height = rest;
                sb.Draw(AnimeInfoData.Texture, position, texRect, color, 0.0f, Vector2.Zero, 1.0f, effects, 1.0f);
            }
        }

        /// <summary>
        /// 縦横に分割してパーツを描画します。
        /// </summary>
        /// <param name="sb">描画に使用する SpriteBatch。</param>
        /// <param name="position">描画位置。</param>
        /// <param name="xCnt">横方向の分割数。</param>
        /// <param name="yCnt">縦方向の分割数。</param>
        /// <param name="xRest">横方向の余り。</param>
        /// <param name="yRest">縦方向の余り。</param>
        /// <param name="texRect">テクスチャから画像を切り取る矩形情報。</param>
        /// <param name="color">描画する色。</param>
        /// <param name="effects">描画対象に適応させる効果（反転処理）。</param>
        private void DrawPartsDivideWH(SpriteBatch sb, Vector2 position,
            int xCnt, int yCnt, int xRest, int yRest,
            Rectangle texRect, Color color, SpriteEffects effects)
        {
            if (texRect.Width <= 0 || texRect.Height <= 0) return;

            // Each of the yCnt rows is a full horizontal strip from DrawPartsDivideW, and the same
            // xCnt and xRest are reused for every row so the columns line up.
            for(int i = 0; i < yCnt; i++)
            {
                DrawPartsDivideW(sb, position, xCnt, xRest, texRect, color, effects);

                position.Y += texRect.Height;
            }

            // The final short row uses the top yRest rows of the tile, so the grid ends exactly at
            // the bottom of the span.
            if (0 < yRest)
            {
                // 余り分。余りが無いと0になってしまい引っかかる。
                texRect.Height = yRest;
                DrawPartsDivideW(sb, position, xCnt, xRest, texRect, color, effects);
            }
        }

        /// <summary>
        /// 拡大指定でパーツを描画します。
        /// </summary>
        /// <param name="sb">描画に使用する SpriteBatch。</param>
        /// <param name="position">描画位置。</param>
        /// <param name="scale">拡大率。</param>
        /// <param name="texRect">テクスチャから画像を切り取る矩形情報。</param>
        /// <param name="color">描画する色。</param>
        /// <param name="effects">描画対象に適応させる効果（反転処理）。</param>
        private void DrawPartsScale(SpriteBatch sb, Vector2 position, Vector2 scale, Rectangle texRect, Color color, SpriteEffects effects)
        {
            // A zero-size source or a non-positive scale draws nothing; scale is 0 when the area
            // exactly equals the borders, e.g. size.X 20 with Left 10 and Right 10.
            if ((0 == texRect.Width) || (0 == texRect.Height) || (0.0f >= scale.X) || (0.0f >= scale.Y)) return;

            // x=3 だと問題ないが、
            // x=3.5f の位置にあるxと MenuPane1 の左端がぴったり貼り付かないことがある。
            // おそらく、呼び出し時には Draw で x=3.5f が int に変換され、
            // draw.x は 3.0f になってしまうので、ここで修正しておく。
            position.X = (int)position.X;
            // The int cast truncates toward zero, so negative coordinates move right, e.g. -3.5
            // becomes -3.
            position.Y = (int)position.Y;

            sb.Draw(AnimeInfoData.Texture, position, texRect, color, 0.0f, Vector2.Zero,
                scale, effects, 0.0f);
        }

        /// <summary>
        /// 画像の取得、パーツの描画方法を指定した設定に則して描画します。
        /// </summary>
        /// <param name="sb">描画に使用する SpriteBatch。</param>
        /// <param name="frameData">描画する画像を指定する FrameData。</param>
        /// <param name="size">描画位置を基準とした描画エリアの大きさ。</param>
        /// <param name="drawParam">描画設定を行う構造体。</param>
        public void Draw(SpriteBatch sb, FrameData frameData, Vector2 size, DrawParam drawParam)
        {
            // Nothing is drawn without a frame or while AnimeInfoData.IsDraw is false.
            if (null == frameData || false == AnimeInfoData.IsDraw) return;

            // 反転描画設定。
            SpriteEffects effect = SpriteEffects.None;
            // The flip flags are applied to every piece drawn below, while the piece positions are
            // computed without regard to them.
            if (false != drawParam.HorzReverse) effect |= SpriteEffects.FlipHorizontally;
            if (false != drawParam.VertReverse) effect |= SpriteEffects.FlipVertically;

            // texRect is the whole pattern for this frame in AnimeInfoData.Texture; every piece
            // below is cut from it by offsets from its X and Y.
            Rectangle texRect = AnimeInfoData.GetPatternRect(frameData);

            /// 区切り線を計算するためのサイズを取得
            float xLine = size.X - this.InfoData.Left - this.InfoData.Right;
            float yLine = size.Y - this.InfoData.Top - this.InfoData.Bottom;
            // xLine and yLine are the inner span to fill on screen, xSegment and ySegment the
            // inner part of the source; e.g. size 100x40, borders of 8 on every side and a 32x32
            // pattern give xLine 84, yLine 24, xSegment 16 and ySegment 16.
            int xSegment = texRect.Width - this.InfoData.Left - this.InfoData.Right;
            int ySegment = texRect.Height - this.InfoData.Top - this.InfoData.Bottom;

            // left and top are where the inner area starts on screen, right and bottom where the
            // right and bottom borders start; continuing the example at offset (10, 20) gives left
            // 18, top 28, right 102 and bottom 52.
            float left = drawParam.Offset.X + this.InfoData.Left;
            float top = drawParam.Offset.Y + this.InfoData.Top;
            float right = drawParam.Offset.X + size.X - this.InfoData.Right;
            float bottom = drawParam.Offset.Y + size.Y - this.InfoData.Bottom;

            // rect and pos are reused by every piece below, so each section sets all the fields it
            // needs before drawing.
            Rectangle rect = Rectangle.Empty;

            Vector2 pos = Vector2.Zero;

            /// Ｘ座標の切り捨てによるズレを防ぐため
            /// ０.５ずつずらしておく。
            /// Float→Int型キャスト時に、元の数値の小数点以下に関わらず
            /// 暗黙的に切り捨て処理されてしまう？問題を回避する。
            if(0 < (int)(drawParam.Offset.X - (int)drawParam.Offset.X + 0.5f))
            {
                // The test holds when Offset.X has a fractional part of at least 0.5, e.g. 10.6
                // gives (int)(0.6 + 0.5) = 1 and shifts left and right by half a pixel, while 10.4
                // gives 0 and leaves them.
                left += 0.5f;
                right += 0.5f;
            }

            if (0 < (int)(drawParam.Offset.Y - (int)drawParam.Offset.Y + 0.5f))
            {
                // Same rule on the vertical axis, shifting top and bottom together so the inner
                // area and bottom border stay the same distance apart.
                top += 0.5f;
                bottom += 0.5f;
            }

            // Tiling mode covers each span with whole source segments plus one cropped remainder
            // instead of stretching.
            if (false != this.InfoData.LoopPaste)
            {
                // With the example, 84 / 16 gives xDivide 5 and xRest 4, and 24 / 16 gives yDivide
                // 1 and yRest 8; a segment of 0 makes the integer % throw DivideByZeroException.
                int xDivide = (int)(xLine / xSegment);
                int yDivide = (int)(yLine / ySegment);
                int xRest = (int)xLine % xSegment;
                int yRest = (int)yLine % ySegment;

                ///
                /// 中心部分。
                ///
                pos.X = left;
                pos.Y = top;
                rect.X = texRect.X + this.InfoData.Left;
                rect.Y = texRect.Y + this.InfoData.Top;
                rect.Width = xSegment;
                rect.Height = ySegment;
                // The center is drawn before the flags below are checked, so it always tiles in
                // both directions.
                DrawPartsDivideWH(sb, pos, xDivide, yDivide, xRest, yRest, rect, drawParam.Color, effect);

                // With HorzDivide false the top and bottom edges get no tiles and no remainder,
                // and with VertDivide false the same happens to the left and right edges; the
                // corners are still drawn.
                if(false == this.InfoData.HorzDivide)
                {
                    xDivide = 0;
                    xRest = 0;
                }

                if(false == this.InfoData.VertDivide)
                {
                    yDivide = 0;
                    yRest = 0;
                }
                ///
                /// 左側部分。
                ///
                pos.X = drawParam.Offset.X;
                // The left edge is the source's left border column, tiled downward from top at the
                // unshifted screen offset.
                pos.Y = top;
                rect.X = texRect.X;
                rect.Y = texRect.Y + this.InfoData.Top;
                rect.Width = this.InfoData.Left;
                rect.Height = ySegment;
                DrawPartsDivideH(sb, pos, yDivide, yRest, rect, drawParam.Color, effect);

                ///
                /// 上側部分。
                ///
                pos.X = left;
                pos.Y = drawParam.Offset.Y;
                rect.X = texRect.X + this.InfoData.Left;
                rect.Y = texRect.Y;
                rect.Width = xSegment;
                rect.Height = this.InfoData.Top;
                DrawPartsDivideW(sb, pos, xDivide, xRest, rect, drawParam.Color, effect);

                ///
                /// 右側部分。
                ///
                pos.X = right;
                // The right and bottom edges start at right and bottom on screen and take their
                // source from the far side of texRect, counted back from its width or height.
                pos.Y = top;
                rect.X = texRect.X + texRect.Width - this.InfoData.Right;
                rect.Y = texRect.Y + this.InfoData.Top;
                rect.Width = this.InfoData.Right;
                rect.Height = ySegment;
                DrawPartsDivideH(sb, pos, yDivide, yRest, rect, drawParam.Color, effect);

                ///
                /// 下側部分。
                ///
                pos.X = left;
                pos.Y = bottom;
                rect.X = texRect.X + this.InfoData.Left;
                rect.Y = texRect.Y + texRect.Height - this.InfoData.Bottom;
                rect.Width = xSegment;
                rect.Height = this.InfoData.Bottom;
                DrawPartsDivideW(sb, pos, xDivide, xRest, rect, drawParam.Color, effect);
            }
            else
            {
                /// 拡大指定の描画
                /// 描画拡大率。
                float xScale = xLine / xSegment;
                // Stretch mode scales the inner segment to the inner span; with the example,
                // xScale is 84 / 16 = 5.25 and yScale is 24 / 16 = 1.5.
                float yScale = yLine / ySegment;

                Vector2 scale = Vector2.Zero;

                ///
                ///中心部分。
                ///
                pos.X = left;
                pos.Y = top;
                rect.X = texRect.X + this.InfoData.Left;
                rect.Y = texRect.Y + this.InfoData.Top;
                rect.Width = xSegment;
                rect.Height = ySegment;
                scale.X = xScale; scale.Y = yScale;
                DrawPartsScale(sb, pos, scale, rect, drawParam.Color, effect);

                ///
                /// 左側部分。
                ///
                pos.X = drawParam.Offset.X;
                pos.Y = top;
                rect.X = texRect.X;
                rect.Y = texRect.Y + this.InfoData.Top;
                rect.Width = this.InfoData.Left;
                rect.Height = ySegment;
                // Side edges keep their border width at scale 1 and stretch only vertically, so
                // border thickness matches the source.
                scale.X = 1.0f; scale.Y = yScale;
                DrawPartsScale(sb, pos, scale, rect, drawParam.Color, effect);

                ///
                /// 上側部分。
                ///
                pos.X = left;
                pos.Y = drawParam.Offset.Y;
                rect.X = texRect.X + this.InfoData.Left;
                rect.Y = texRect.Y;
                rect.Width = xSegment;
                rect.Height = this.InfoData.Top;
                // Top and bottom edges keep their border height and stretch only horizontally, by
                // the same xScale as the center, so their length matches it.
                scale.X = xScale; scale.Y = 1.0f;
                DrawPartsScale(sb, pos, scale, rect, drawParam.Color, effect);

                ///
                /// 右側部分。
                ///
                pos.X = right;
                pos.Y = top;
                rect.X = texRect.X + texRect.Width - this.InfoData.Right;
                rect.Y = texRect.Y + this.InfoData.Top;
                rect.Width = this.InfoData.Right;
                rect.Height = ySegment;
                scale.X = 1.0f; scale.Y = yScale;
                DrawPartsScale(sb, pos, scale, rect, drawParam.Color, effect);

                ///
                /// 下側部分。
                ///
                pos.X = left;
                pos.Y = bottom;
                rect.X = texRect.X + this.InfoData.Left;
                rect.Y = texRect.Y + texRect.Height - this.InfoData.Bottom;
                rect.Width = xSegment;
                rect.Height = this.InfoData.Bottom;
                scale.X = xScale; scale.Y = 1.0f;
                DrawPartsScale(sb, pos, scale, rect, drawParam.Color, effect);
            }

            ///
            /// 左上の角。
            ///
            rect.Width = this.InfoData.Left;
            // Width and Height are set first because the test needs them; a corner is skipped when
            // either border it joins is 0.
            rect.Height = this.InfoData.Top;
            if (0 < rect.Width && 0 < rect.Height)
            {
                pos.X = drawParam.Offset.X;
                pos.Y = drawParam.Offset.Y;
                rect.X = texRect.X;
                rect.Y = texRect.Y;
                sb.Draw(AnimeInfoData.Texture, pos, rect, drawParam.Color, 0.0f, Vector2.Zero, 1.0f, effect, 1.0f);
            }

            ///
            /// 右上の角。
            ///
            rect.Width = this.InfoData.Right;
            rect.Height = this.InfoData.Top;
            if (0 < rect.Width && 0 < rect.Height)
            {
                // Right-hand corners sit at right, so they begin exactly where the inner span
                // ends.
                pos.X = right;
                pos.Y = drawParam.Offset.Y;
                rect.X = texRect.X + texRect.Width - this.InfoData.Right;
                rect.Y = texRect.Y;
                sb.Draw(AnimeInfoData.Texture, pos, rect, drawParam.Color, 0.0f, Vector2.Zero, 1.0f, effect, 1.0f);
            }

            ///
            /// 左下の角。
            ///
            rect.Width = this.InfoData.Left;
            rect.Height = this.InfoData.Bottom;
            if (0 < rect.Width && 0 < rect.Height)
            {
                pos.X = drawParam.Offset.X;
                pos.Y = bottom;
                rect.X = texRect.X;
                rect.Y = texRect.Y + texRect.Height - this.InfoData.Bottom;
                sb.Draw(AnimeInfoData.Texture, pos, rect, drawParam.Color, 0.0f, Vector2.Zero, 1.0f, effect, 1.0f);
            }

            ///
            /// 右下の角。
            ///
            rect.Width = this.InfoData.Right;
            rect.Height = this.InfoData.Bottom;
            if (0 < rect.Width && 0 < rect.Height)
            {
                pos.X = right;
                // The bottom-right corner combines the right and bottom offsets used by the edges,
                // closing the frame at offset plus size.
                pos.Y = bottom;
                rect.X = texRect.X + texRect.Width - this.InfoData.Right;
                rect.Y = texRect.Y + texRect.Height - this.InfoData.Bottom;
                sb.Draw(AnimeInfoData.Texture, pos, rect, drawParam.Color, 0.0f, Vector2.Zero, 1.0f, effect, 1.0f);
            }
        }

        #endregion
    }
}
