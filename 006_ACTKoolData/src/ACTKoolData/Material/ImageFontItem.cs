/*
 * Draws text with a bitmap font: each character maps to a source rectangle on one texture, and the
 * rectangle's width is the character's advance. The half-width and full-width spaces are handled
 * specially: they get their own widths and are never drawn. TryGetLetterWidth is the one rule for
 * which characters count. MeasureLine uses it, through the base class's MeasureLetters, to break
 * text into lines. DrawLine uses the same rule to place each glyph, so measuring and drawing skip
 * the same characters.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ACTKoolData.Material
{
    /// <summary>
    /// 画像の文字を並べて描画するフォント素材です。
    /// </summary>
    public class ImageFontItem : FontItem
    {
        #region テクスチャ

        private Texture2D texture;
        /// <summary>
        /// 文字が並んだテクスチャを取得または設定します。
        /// </summary>
        public Texture2D Texture
        {
            get { return this.texture; }
            set { this.texture = value; }
        }

        #endregion

        #region 文字高さ

        /// <summary>
        /// Passed to MeasureLetters as the height of every line, whatever the glyph rectangles'
        /// heights are.
        /// </summary>
        private int fontHeight;
        /// <summary>
        /// 文字の高さを取得または設定します。
        /// </summary>
        public int FontHeight
        {
            get { return this.fontHeight; }
            set { this.fontHeight = value; }
        }

        #endregion

        #region スペースの横幅

        /// <summary>
        /// Advance for ' '. This width is used even if a rectangle is registered for ' '.
        /// </summary>
        private int spaceWidth;
        /// <summary>
        /// スペースの横幅を取得または設定します。
        /// </summary>
        public int SpaceWidth
        {
            get { return this.spaceWidth; }
            set { this.spaceWidth = value; }
        }

        #endregion

        #region 全角スペースの横幅

        private int doubleSpaceWidth;
        /// <summary>
        /// 全角スペースの横幅を取得または設定します。
        /// </summary>
        public int DoubleSpaceWidth
        {
            get { return this.doubleSpaceWidth; }
            set { this.doubleSpaceWidth = value; }
        }

        #endregion

        #region 文字の配置領域

        /// <summary>
        /// Maps each character to its glyph rectangle on the texture. A character missing from the
        /// map is neither measured nor drawn.
        /// </summary>
        private Dictionary<char, Rectangle> arrangementRectDic;

        /// <summary>
        /// 文字のテクスチャ上の配置領域を追加します。
        /// </summary>
        /// <param name="letter">文字です。</param>
        /// <param name="rect">テクスチャ上の配置領域です。</param>
        public void AddArrangementRect(char letter, Rectangle rect)
        {
            // Uses the indexer, so adding the same character twice keeps the last rectangle
            // instead of throwing.
            this.arrangementRectDic[letter] = rect;
        }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="letterNum">文字の配置数です。</param>
        public ImageFontItem(int letterNum)
        {
            // letterNum only presizes the dictionary; more entries than that can still be added.
            this.arrangementRectDic = new Dictionary<char, Rectangle>(letterNum);
        }

        #endregion

        #region 描画

        /// <summary>
        /// 1行を描画します。
        /// </summary>
        /// <param name="sb">描画に使用するSpriteBatchです。</param>
        /// <param name="drawLineData">描画する行のデータです。</param>
        /// <param name="drawPos">行の左上の描画座標です。</param>
        /// <param name="left">描画範囲の左端の座標です。</param>
        /// <param name="width">描画範囲の幅です。</param>
        /// <param name="columnSpace">カラム間の空白ピクセル数です。</param>
        /// <param name="color">描画する色です。</param>
        /// <param name="layerDepth">描画の深度です。</param>
        protected override void DrawLine(SpriteBatch sb, DrawLineData drawLineData,
            Vector2 drawPos, float left, float width, int columnSpace, Color color,
            float layerDepth)
        {
            Vector2 position = drawPos;
            bool hasLetter = false;
            // Draws only the slice of Line starting at Index that is Count characters long.
            int end = drawLineData.Index + drawLineData.Count;
            for (int i = drawLineData.Index; i < end; i++)
            {
                char letter = drawLineData.Line[i];
                int letterWidth;
                // Unknown characters are skipped outright: they add neither width nor column
                // space, so their neighbours close up.
                if (!this.TryGetLetterWidth(letter, out letterWidth)) continue;

                // Column space goes only between characters that count, never before the first.
                // Example: 'A' is 10 wide, 'B' is 12 wide and columnSpace is 2, so A is drawn at
                // x, B at x+12, and the pen ends at x+24.
                if (hasLetter) position.X += columnSpace;
                Rectangle sourceRect;
                // Spaces reach here with a valid width but no glyph, so they only move the pen.
                if (letter != ' ' && letter != '　' && this.arrangementRectDic.TryGetValue(letter, out sourceRect))
                    sb.Draw(this.texture, position, sourceRect, color, 0f, Vector2.Zero, 1f, SpriteEffects.None, layerDepth);
                position.X += letterWidth;
                hasLetter = true;
            }
        }

        /// <summary>
        /// line[lineIdx] から折り返し幅に収まるだけの文字を1行として計ります。
        /// </summary>
        /// <param name="line">文字配列です。</param>
        /// <param name="columnSpace">カラム間の空白ピクセル数です。</param>
        /// <param name="rangeWidth">折り返し幅です。</param>
        /// <param name="drawLineDataList">DrawLineDataリストです。</param>
        /// <param name="lineIdx">lineの現在のインデックスです。</param>
        /// <returns>DrawLineDataのSizeです。</returns>
        protected override Vector2 MeasureLine(char[] line, int columnSpace,
            int rangeWidth, List<DrawLineData> drawLineDataList, ref int lineIdx)
        {
            // The callback returns -1 for characters that can't be shown. This is how they are
            // marked for MeasureLetters, and it keeps measuring in step with the skipping in
            // DrawLine.
            return this.MeasureLetters(line, columnSpace, rangeWidth, drawLineDataList, ref lineIdx, this.fontHeight,
                letter => this.TryGetLetterWidth(letter, out int letterWidth) ? letterWidth : -1f);
        }

        /// <summary>
        /// 文字の横幅を取得します。
        /// </summary>
        /// <param name="letter">文字です。</param>
        /// <param name="letterWidth">文字の横幅です。</param>
        /// <returns>描画できる文字なら true です。</returns>
        private bool TryGetLetterWidth(char letter, out int letterWidth)
        {
            Rectangle rect;
            // The space checks come before the dictionary lookup, so the space widths always win
            // over any registered space rectangle.
            if (letter == ' ')
                letterWidth = this.spaceWidth;
            else if (letter == '　')
                letterWidth = this.doubleSpaceWidth;
            else if (this.arrangementRectDic.TryGetValue(letter, out rect))
                letterWidth = rect.Width;
            else
            {
                letterWidth = 0;
                return false;
            }
            return true;
        }

        #endregion
    }
}
