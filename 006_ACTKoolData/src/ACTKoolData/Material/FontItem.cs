/*
 * Lays out and draws text for a font whose letters are measured and drawn by a subclass. Each
 * public draw method turns its input into a character array and a rectangle and calls DrawText.
 * DrawText first has MeasureText split the text into DrawLineData entries through the abstract
 * MeasureLine. It then aligns the block vertically and each line horizontally inside the
 * rectangle, and hands each line to the abstract DrawLine. MeasureLetters is a line-breaking
 * helper that a subclass can call from MeasureLine with its own letter widths. When a TextItem is
 * drawn, its spacing is added to the font's own spacing.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ACTKoolData.Material
{
    /// <summary>
    /// フォント素材の基底クラスです。文字列の折り返しと配置を行います。
    /// </summary>
    public abstract class FontItem
    {
        #region 文字の横間隔

        /// <summary>
        /// Horizontal gap in pixels placed between consecutive drawable letters; the TextItem
        /// overloads add the TextItem's ColumnSpace to it, while DrawLine uses it alone.
        /// </summary>
        private int columnSpace;
        /// <summary>
        /// 文字の横間隔(ピクセル)を取得または設定します。
        /// </summary>
        public int ColumnSpace
        {
            get { return this.columnSpace; }
            set { this.columnSpace = value; }
        }

        #endregion

        #region 文字の縦間隔

        /// <summary>
        /// Vertical gap in pixels placed between lines, never before the first; the TextItem
        /// overloads add the TextItem's LineSpace to it.
        /// </summary>
        private int lineSpace;
        /// <summary>
        /// 行の縦間隔(ピクセル)を取得または設定します。
        /// </summary>
        public int LineSpace
        {
            get { return this.lineSpace; }
            set { this.lineSpace = value; }
        }

        #endregion

        #region 描画

        /// <summary>
        /// 1行分の文字列を範囲内に配置して描画します。折り返しは行いません。
        /// 範囲の幅または高さが int.MaxValue のときは左端または上端に配置します。
        /// </summary>
        /// <param name="sb">描画に使用するSpriteBatchです。</param>
        /// <param name="line">文字配列です。'\0' があればそこで終わります。</param>
        /// <param name="textRect">描画範囲です。</param>
        /// <param name="positionType">範囲内の配置です。</param>
        /// <param name="drawParam">描画パラメータです。</param>
        public void DrawLine(SpriteBatch sb, char[] line, Rectangle textRect, PositionType positionType, DrawParam drawParam)
        {
            if (line == null) return;
            // Wrap is false, so MeasureText gets int.MaxValue as its wrap width and only '\n' or
            // '\0' ends a line.
            this.DrawText(sb, line, textRect, false, positionType, this.columnSpace, this.lineSpace, drawParam, 0f);
        }

        /// <summary>
        /// テキストを折り返さずに、左上を指定位置にして描画します。
        /// </summary>
        /// <param name="sb">描画に使用するSpriteBatchです。</param>
        /// <param name="textItem">テキストです。</param>
        /// <param name="location">左上の位置です。描画パラメータのずれが加わります。</param>
        /// <param name="drawParam">描画パラメータです。</param>
        public void DirectDraw(SpriteBatch sb, TextItem textItem, Vector2 location, DrawParam drawParam)
        {
            char[] text = FontItem.GetText(textItem);
            if (text == null) return;
            // A width and height of int.MaxValue make DrawText skip both alignment steps, so the
            // text starts at location plus the offset; the casts drop any fraction, so an X of
            // 10.7 becomes 10.
            Rectangle textRect = new Rectangle((int)location.X, (int)location.Y, int.MaxValue, int.MaxValue);
            this.DrawText(sb, text, textRect, false, PositionType.LeftTop,
                this.columnSpace + textItem.ColumnSpace, this.lineSpace + textItem.LineSpace, drawParam, 0f);
        }

        /// <summary>
        /// テキストを幅で折り返して、左上を描画パラメータのずれの位置にして描画します。
        /// </summary>
        /// <param name="sb">描画に使用するSpriteBatchです。</param>
        /// <param name="textItem">テキストです。</param>
        /// <param name="size">描画範囲の大きさです。幅で折り返します。</param>
        /// <param name="drawParam">描画パラメータです。</param>
        /// <param name="layerDepth">描画の深度です。</param>
        public void Draw(SpriteBatch sb, TextItem textItem, Vector2 size, DrawParam drawParam, float layerDepth)
        {
            char[] text = FontItem.GetText(textItem);
            if (text == null) return;
            // The rectangle sits at the origin, so the position comes only from drawParam's
            // offset; the width is the wrap width, and LeftTop applies no vertical shift.
            Rectangle textRect = new Rectangle(0, 0, (int)size.X, (int)size.Y);
            this.DrawText(sb, text, textRect, true, PositionType.LeftTop,
                this.columnSpace + textItem.ColumnSpace, this.lineSpace + textItem.LineSpace, drawParam, layerDepth);
        }

        /// <summary>
        /// テキストを範囲の幅で折り返し、範囲内に配置して描画します。
        /// </summary>
        /// <param name="sb">描画に使用するSpriteBatchです。</param>
        /// <param name="textItem">テキストです。</param>
        /// <param name="textRect">描画範囲です。</param>
        /// <param name="positionType">範囲内の配置です。</param>
        /// <param name="drawParam">描画パラメータです。</param>
        public void Draw(SpriteBatch sb, TextItem textItem, Rectangle textRect, PositionType positionType, DrawParam drawParam)
        {
            char[] text = FontItem.GetText(textItem);
            if (text == null) return;
            this.DrawText(sb, text, textRect, true, positionType,
                this.columnSpace + textItem.ColumnSpace, this.lineSpace + textItem.LineSpace, drawParam, 0f);
        }

        #endregion

        #region 配置

        /// <summary>
        /// 文字列を行に分けて、全体の幅と高さを計算します。
        /// </summary>
        /// <param name="text">文字配列です。'\0' があればそこで終わります。</param>
        /// <param name="columnSpace">カラム間の空白ピクセル数です。</param>
        /// <param name="lineSpace">行間の空白ピクセル数です。</param>
        /// <param name="rangeWidth">折り返し幅です。</param>
        /// <param name="drawLineDataList">行ごとのデータを追加するリストです。</param>
        /// <returns>全体の幅と高さです。</returns>
        protected Vector2 MeasureText(char[] text, int columnSpace, int lineSpace, int rangeWidth, List<DrawLineData> drawLineDataList)
        {
            Vector2 size = Vector2.Zero;
            int lineIdx = 0;
            int lineCount = 0;
            while (lineIdx < text.Length && text[lineIdx] != '\0')
            {
                Vector2 lineSize = this.MeasureLine(text, columnSpace, rangeWidth, drawLineDataList, ref lineIdx);
                if (lineCount > 0) size.Y += lineSpace;
                size.X = Math.Max(size.X, lineSize.X);
                size.Y += lineSize.Y;
                lineCount++;
            }
            return size;
        }

        /// <summary>
        /// line[lineIdx] から折り返し幅に収まるだけの文字を1行として計り、DrawLineData を追加します。
        /// 最低1文字は入れ、改行を飛ばします。
        /// </summary>
        /// <param name="line">文字配列です。</param>
        /// <param name="columnSpace">文字間の空白ピクセル数です。</param>
        /// <param name="rangeWidth">折り返し幅です。</param>
        /// <param name="drawLineDataList">DrawLineDataリストです。</param>
        /// <param name="lineIdx">lineの現在のインデックスです。</param>
        /// <param name="lineHeight">行の高さです。</param>
        /// <param name="letterWidth">文字の横幅です。描画できない文字は負の値です。</param>
        /// <returns>DrawLineDataのSizeです。</returns>
        protected Vector2 MeasureLetters(char[] line, float columnSpace, int rangeWidth, List<DrawLineData> drawLineDataList,
            ref int lineIdx, float lineHeight, Func<char, float> letterWidth)
        {
            // index keeps the line's first position, so the DrawLineData points into the shared
            // array instead of holding a copy.
            int index = lineIdx;
            float lineWidth = 0f;
            bool hasLetter = false;
            while (lineIdx < line.Length && line[lineIdx] != '\n' && line[lineIdx] != '\0')
            {
                // A negative width marks a character that cannot be drawn; it still counts toward
                // the line's Count but adds no width and no column gap.
                float width = letterWidth(line[lineIdx]);
                if (width >= 0f)
                {
                    // The first drawable letter is always taken even if it is wider than
                    // rangeWidth, so every line holds at least one; later letters add columnSpace
                    // first. With widths 10 and 10, columnSpace 2 and rangeWidth 20, the second
                    // letter would reach 22, so the line ends after one letter and lineIdx stays
                    // on the second.
                    float nextWidth = hasLetter ? lineWidth + columnSpace + width : width;
                    if (hasLetter && nextWidth > rangeWidth) break;
                    lineWidth = nextWidth;
                    hasLetter = true;
                }
                lineIdx++;
            }

            // A line ended at once by '\n' still adds an entry with Count 0 and width 0 but the
            // full lineHeight, so blank lines keep their height.
            DrawLineData drawLineData = new DrawLineData();
            drawLineData.Line = line;
            drawLineData.Index = index;
            drawLineData.Count = lineIdx - index;
            drawLineData.Size = new Vector2(lineWidth, lineHeight);
            drawLineDataList.Add(drawLineData);

            // Only a '\n' that ended the line is skipped; after a width break lineIdx stays on the
            // letter that did not fit, and a '\0' stays in place so MeasureText stops on it. The
            // text "ab\n" gives one line, because this skip reaches the end of the array.
            if (lineIdx < line.Length && line[lineIdx] == '\n') lineIdx++;
            return drawLineData.Size;
        }

        /// <summary>
        /// 文字列を行に分けて、範囲内に配置して描画します。
        /// </summary>
        /// <param name="sb">描画に使用するSpriteBatchです。</param>
        /// <param name="text">文字配列です。</param>
        /// <param name="textRect">描画範囲です。</param>
        /// <param name="wrap">範囲の幅で折り返すかです。</param>
        /// <param name="positionType">範囲内の配置です。</param>
        /// <param name="columnSpace">カラム間の空白ピクセル数です。</param>
        /// <param name="lineSpace">行間の空白ピクセル数です。</param>
        /// <param name="drawParam">描画パラメータです。</param>
        /// <param name="layerDepth">描画の深度です。</param>
        private void DrawText(SpriteBatch sb, char[] text, Rectangle textRect, bool wrap, PositionType positionType,
            int columnSpace, int lineSpace, DrawParam drawParam, float layerDepth)
        {
            List<DrawLineData> drawLineDataList = new List<DrawLineData>();
            // Without wrapping, the wrap width is int.MaxValue, so lines break only at '\n';
            // MeasureText also fills drawLineDataList.
            Vector2 size = this.MeasureText(text, columnSpace, lineSpace, wrap ? textRect.Width : int.MaxValue, drawLineDataList);
            // No entries means the text began with '\0', so there is nothing to place.
            if (drawLineDataList.Count == 0) return;

            // A null drawParam means no offset and white.
            Vector2 offset = drawParam != null ? drawParam.Offset : Vector2.Zero;
            Color color = drawParam != null ? drawParam.Color : Color.White;
            float left = textRect.X + offset.X;
            float top = textRect.Y + offset.Y;

            //縦の配置
            if (textRect.Height != int.MaxValue)
            {
                // Centering truncates half the free height: a height of 100 with a text height of
                // 44 gives top += 28, and bottom alignment gives 56. Text taller than the
                // rectangle gives a negative shift, so it starts above the rectangle. Top
                // positions match no case and keep the top edge.
                switch (positionType)
                {
                    case PositionType.LeftCenter:
                    case PositionType.Center:
                    case PositionType.RightCenter:
                        top += (int)((textRect.Height - size.Y) / 2);
                        break;
                    case PositionType.LeftBottom:
                    case PositionType.CenterBottom:
                    case PositionType.RightBottom:
                        top += textRect.Height - size.Y;
                        break;
                }
            }

            foreach (DrawLineData drawLineData in drawLineDataList)
            {
                //横の配置
                float x = left;
                if (textRect.Width != int.MaxValue)
                {
                    // Each line aligns by its own width: a width of 100 with a 30-pixel line gives
                    // x += 35 when centered and 70 when right-aligned. A width of int.MaxValue
                    // leaves every line at left.
                    switch (positionType)
                    {
                        case PositionType.CenterTop:
                        case PositionType.Center:
                        case PositionType.CenterBottom:
                            x += (int)((textRect.Width - drawLineData.Size.X) / 2);
                            break;
                        case PositionType.RightTop:
                        case PositionType.RightCenter:
                        case PositionType.RightBottom:
                            x += textRect.Width - drawLineData.Size.X;
                            break;
                    }
                }
                // The subclass gets the aligned start and also the unaligned left edge and the
                // range width, which is int.MaxValue when the range is unbounded.
                this.DrawLine(sb, drawLineData, new Vector2(x, top), left, textRect.Width, columnSpace, color, layerDepth);
                // Advances by line height plus lineSpace, matching the sum MeasureText used for
                // the vertical alignment.
                top += drawLineData.Size.Y + lineSpace;
            }
        }

        /// <summary>
        /// テキストの文字配列を取得します。
        /// </summary>
        /// <param name="textItem">テキストです。</param>
        /// <returns>文字配列です。テキストが無いときは null です。</returns>
        private static char[] GetText(TextItem textItem)
        {
            // Null or empty text gives null, so the public draw methods return before drawing;
            // otherwise a new character array is built on every call.
            if (textItem == null || string.IsNullOrEmpty(textItem.Text)) return null;
            return textItem.Text.ToCharArray();
        }

        #endregion

        #region 派生クラスで実装する処理

        /// <summary>
        /// 1行を描画します。
        /// </summary>
        /// <param name="sb">描画に使用するSpriteBatchです。</param>
        /// <param name="drawLineData">描画する行のデータです。</param>
        /// <param name="drawPos">行の左上の描画座標です(配置済み)。</param>
        /// <param name="left">描画範囲の左端の座標です。</param>
        /// <param name="width">描画範囲の幅です。</param>
        /// <param name="columnSpace">カラム間の空白ピクセル数です。</param>
        /// <param name="color">描画する色です。</param>
        /// <param name="layerDepth">描画の深度です。</param>
        protected abstract void DrawLine(SpriteBatch sb, DrawLineData drawLineData,
            Vector2 drawPos, float left, float width, int columnSpace, Color color,
            float layerDepth);

        /// <summary>
        /// line[lineIdx] から折り返し幅に収まるだけの文字(最低1文字)を1行として計り、
        /// drawLineDataList に追加します。'\n'、'\0'、配列の終わりで行を終えます。
        /// lineIdx は使った文字(と '\n')の次に進みます。
        /// </summary>
        /// <param name="line">文字配列です。</param>
        /// <param name="columnSpace">カラム間の空白ピクセル数です。</param>
        /// <param name="rangeWidth">折り返し幅です。</param>
        /// <param name="drawLineDataList">DrawLineDataリストです。</param>
        /// <param name="lineIdx">lineの現在のインデックスです。</param>
        /// <returns>DrawLineDataのSizeです。</returns>
        protected abstract Vector2 MeasureLine(char[] line, int columnSpace,
            int rangeWidth, List<DrawLineData> drawLineDataList, ref int lineIdx);

        #endregion
    }
}
