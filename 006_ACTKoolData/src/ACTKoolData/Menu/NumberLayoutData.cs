/*
 * Numeric layout element that draws its parts background and then the value of a memory item as
 * digits in a font. Draw reads MemoryItem and FontItem, not the MemoryName and FontName strings.
 * The text rectangle, alignment type, zero flag, comma flag and place count are all handed
 * unchanged to Util.DrawNumber, which does the formatting.
 */
using ACTKoolData.Animation;
using ACTKoolData.Material;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ACTKoolData.Menu
{
    public class NumberLayoutData : PartsLayoutData
    {
        private string memoryName;
        private MemoryItem memoryItem;
        private string fontName;
        private FontItem fontItem;
        private PositionType positionType;
        private Rectangle textRect;
        private bool zeroSet;
        private bool commaFormat;
        private bool selectPlace;
        private int place;
        public string MemoryName
        {
            get { return this.memoryName; }
            set { this.memoryName = value; }
        }
        public MemoryItem MemoryItem
        {
            get { return this.memoryItem; }
            set { this.memoryItem = value; }
        }
        public string FontName
        {
            get { return this.fontName; }
            set { this.fontName = value; }
        }
        public FontItem FontItem
        {
            get { return this.fontItem; }
            set { this.fontItem = value; }
        }
        public PositionType PositionType
        {
            get { return this.positionType; }
            set { this.positionType = value; }
        }
        public Rectangle TextRect
        {
            get { return this.textRect; }
            set { this.textRect = value; }
        }
        public bool ZeroSet
        {
            get { return this.zeroSet; }
            set { this.zeroSet = value; }
        }
        public bool CommaFormat
        {
            get { return this.commaFormat; }
            set { this.commaFormat = value; }
        }
        public bool SelectPlace
        {
            get { return this.selectPlace; }
            set { this.selectPlace = value; }
        }
        public int Place
        {
            get { return this.place; }
            set { this.place = value; }
        }
        public NumberLayoutData()
        {
        }
        /// <summary>
        /// Draws the background and then the number, in that order.
        /// </summary>
        public override void Draw(SpriteBatch sb, FrameData frameData,DrawParam drawParam)
        {
            // The parts background is submitted first, so the digits are issued after it in the
            // same SpriteBatch.
            this.PartsData.Draw(sb, frameData, this.Size, drawParam);
            // With no memory item only the background is drawn, and the number is skipped instead
            // of reading a null value.
            if (null == this.MemoryItem) return;
            // The value is narrowed to int before formatting; for a floating value this truncates
            // toward zero, so 12.7 draws as 12.
            Util.DrawNumber(sb, (int)this.MemoryItem.Value, this.FontItem,this.TextRect, this.PositionType,drawParam,this.ZeroSet,this.CommaFormat,this.Place);
        }
    }
}
