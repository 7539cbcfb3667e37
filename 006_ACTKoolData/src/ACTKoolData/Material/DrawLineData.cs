/*
 * Holds the layout of one text line for drawing: a character array, an index and count into it,
 * and the line's measured width and height. Every member is plain get/set storage with no checks,
 * so callers decide how Index and Count relate to the length of Line.
 */
using System;

using Microsoft.Xna.Framework;

namespace ACTKoolData.Material
{
    public class DrawLineData
    {
        #region 描画する行の文字情報

        private char[] line;
        /// <summary>
        /// 描画する文字情報を行ごとの配列を取得または設定します。
        /// </summary>
        public char[] Line
        {
            get { return this.line; }
            set { this.line = value; }
        }

        #endregion

        #region 行の先頭情報

        private int index;
        /// <summary>
        /// 文字列の先頭位置を取得または設定します。
        /// </summary>
        public int Index
        {
            get { return this.index; }
            set { this.index = value; }
        }

        #endregion

        #region 文字数を表すフィールド

        private int count;
        /// <summary>
        /// 描画する行の文字数を取得または設定します。
        /// </summary>
        public int Count
        {
            get { return this.count; }
            set { this.count = value; }
        }

        #endregion

        #region 幅と高さを表すフィールド

        /// <summary>
        /// Size.X carries the width and Size.Y the height; nothing here keeps them in step with
        /// Count.
        /// </summary>
        private Vector2 size;
        /// <summary>
        /// 描画する行の幅と高さを取得または設定します。
        /// </summary>
        public Vector2 Size
        {
            get { return this.size; }
            set { this.size = value; }
        }

        #endregion
    }
}
