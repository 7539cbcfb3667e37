/*
 * Describes how one image part is drawn: a byte-backed ImageStyle flag set is exposed as three
 * bool properties, and the content serializer reads and writes those bools rather than ImageStyle
 * itself. Each bool setter turns its one bit on or off through SetImageStyle, and each getter
 * tests that bit through IsImageStyle, so the bools and ImageStyle always agree. Left, Right, Top
 * and Bottom, the font settings and PositionType are plain optional values.
 */
using Microsoft.Xna.Framework.Content;
using ACTKoolData.Material;


namespace ACTKoolData.Menu
{
    /// <summary>
    /// パーツ情報データを保持します。
    /// </summary>
    public class PartsInfoData
    {
        [ContentSerializerIgnore]
        public ImageStyle ImageStyle
        {
            get;
            set;
        }

        /// <summary>
        /// 水平分割表示
        /// </summary>
        public bool HorzDivide
        {
            get
            {
                return IsImageStyle(ImageStyle.HorzDivide);
            }

            set
            {
                SetImageStyle(ImageStyle.HorzDivide, value);
            }
        }

        /// <summary>
        /// 左
        /// </summary>
        [ContentSerializer(Optional = true)]
        public int Left
        {
            get;
            set;
        }

        /// <summary>
        /// 右
        /// </summary>
        [ContentSerializer(Optional = true)]
        public int Right
        {
            get;
            set;
        }

        /// <summary>
        /// 垂直分割表示
        /// </summary>
        public bool VertDivide
        {
            get
            {
                return IsImageStyle(ImageStyle.VertDivide);
            }

            set
            {
                SetImageStyle(ImageStyle.VertDivide, value);
            }
        }

        /// <summary>
        /// 上
        /// </summary>
        [ContentSerializer(Optional = true)]
        public int Top
        {
            get;
            set;
        }

        /// <summary>
        /// 下
        /// </summary>
        [ContentSerializer(Optional = true)]
        public int Bottom
        {
            get;
            set;
        }

        /// <summary>
        /// ループで貼り付ける
        /// </summary>
        public bool LoopPaste
        {
            get
            {
                return IsImageStyle(ImageStyle.LoopPaste);
            }

            set
            {
                SetImageStyle(ImageStyle.LoopPaste, value);
            }
        }

        [ContentSerializer(Optional = true)]
        public string FontName
        {
            get;
            set;
        }

        [ContentSerializer(Optional = true)]
        public FontItem FontItem
        {
            get;
            set;
        }

        /// <summary>
        /// 位置種別
        /// </summary>
        [ContentSerializer(Optional = true)]
        public PositionType PositionType
        {
            get;
            set;
        }

        /// <summary>
        /// FontName starts as an empty string, so an omitted optional FontName element leaves it
        /// empty instead of null.
        /// </summary>
        public PartsInfoData()
        {
            FontName = string.Empty;
        }

        /// <summary>
        /// イメージ表示種別を持っているか？
        /// </summary>
        /// <param name="style">スタイル</param>
        private bool IsImageStyle(ImageStyle style)
        {
            // True only when every bit of style is set; for a single-bit style this is a plain bit
            // test.
            return (byte)(ImageStyle & style) == (byte)style;
        }

        /// <summary>
        /// イメージ種別をセットする
        /// </summary>
        /// <param name="style">スタイル</param>
        private void SetImageStyle(ImageStyle style, bool set)
        {
            // Example: with HorzDivide set, SetImageStyle(LoopPaste, true) ORs in the LoopPaste
            // bit and keeps HorzDivide; passing false clears only the given bits with AND NOT.
            if (set)
                ImageStyle = (ImageStyle)((byte)ImageStyle | (byte)style);
            else
                ImageStyle = (ImageStyle)((byte)ImageStyle & ~(byte)style);
        }


    }
}
