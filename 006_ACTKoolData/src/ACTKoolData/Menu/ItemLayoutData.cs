/*
 * Layout entry for one item slot in a menu. It extends the base location and visibility with a
 * show flag and an offset for each of the item's info text, image, price, owned count and maximum
 * count. Fonts and the select cursor come from content as names, while the matching FontItem,
 * CursorLayoutData and ItemData properties are excluded from serialization and stay null until
 * runtime code assigns them. Status-parameter offsets exist twice: as a serialized dictionary
 * keyed by StatusParamType and as a runtime-only dictionary keyed by byte.
 */
using ACTKoolData.Material;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using System.Collections.Generic;

namespace ACTKoolData.Menu
{
    public class ItemLayoutData : LayoutData
    {
        private ItemData itemData;
        private byte connectIndex;
        private bool forCursorSelect;
        private string selectCursorLayoutName;
        private CursorLayoutData selectCursorLayoutData;
        //インフォ用テキスト
        private string infoTextFontName;
        private FontItem infoTextFontItem;
        private bool showInfoText;
        private Vector2 infoTextOffset;
        //ステータスパラメータのフォントアイテムの名前
        private string statusParamFontName;
        private FontItem statusParamFontItem;
        //画像
        private bool showImage;
        private Vector2 imageOffset;
        //値段
        private bool showPrice;
        private Vector2 priceOffset;
        //所持テキスト
        private bool showCount;
        private Vector2 countOffset;
        //最大所持テキスト
        private bool showMaxCount;
        private Vector2 maxCountOffset;

        private Dictionary<StatusParamType, Vector2> contentStatusParamOffsetDic;
        private Dictionary<byte, Vector2> statusParamOffsetDic;

        /// <summary>
        /// Excluded from serialization, so it is null after loading until code assigns it.
        /// </summary>
        [ContentSerializerIgnore]
        public ItemData ItemData
        {
            get { return this.itemData; }
            set { this.itemData = value; }
        }
        /// <summary>
        /// Not marked Optional, so every content entry must supply ConnectIndex.
        /// </summary>
        public byte ConnectIndex
        {
            get { return this.connectIndex; }
            set { this.connectIndex = value; }
        }
        /// <summary>
        /// Optional and not set in the constructor, so it defaults to false when omitted.
        /// </summary>
        [ContentSerializer(Optional = true)]
        public bool ForCursorSelect
        {
            get { return this.forCursorSelect; }
            set { this.forCursorSelect = value; }
        }
        /// <summary>
        /// Optional; when omitted it keeps the empty string set in the constructor rather than
        /// null.
        /// </summary>
        [ContentSerializer(Optional = true)]
        public string SelectCursorLayoutName
        {
            get { return this.selectCursorLayoutName; }
            set { this.selectCursorLayoutName = value; }
        }
        /// <summary>
        /// Runtime-only counterpart to SelectCursorLayoutName; it is not loaded and stays null
        /// until assigned.
        /// </summary>
        [ContentSerializerIgnore]
        public CursorLayoutData SelectCursorLayoutData
        {
            get { return this.selectCursorLayoutData; }
            set { this.selectCursorLayoutData = value; }
        }
        /// <summary>
        /// Required in content, unlike the ShowInfoText flag, so a font name must be given even
        /// when info text is hidden.
        /// </summary>
        public string InfoTextFontName
        {
            get { return this.infoTextFontName; }
            set { this.infoTextFontName = value; }
        }
        /// <summary>
        /// Not serialized; null after loading until code assigns it.
        /// </summary>
        [ContentSerializerIgnore]
        public FontItem InfoTextFontItem
        {
            get { return this.infoTextFontItem; }
            set { this.infoTextFontItem = value; }
        }
        /// <summary>
        /// Only the base constructor sets a show flag, so this flag and every other item show flag
        /// default to false and content must opt in to each part.
        /// </summary>
        [ContentSerializer(Optional = true)]
        public bool ShowInfoText
        {
            get { return this.showInfoText; }
            set { this.showInfoText = value; }
        }
        /// <summary>
        /// Omitted offsets stay at Vector2.Zero.
        /// </summary>
        [ContentSerializer(Optional = true)]
        public Vector2 InfoTextOffset
        {
            get { return this.infoTextOffset; }
            set { this.infoTextOffset = value; }
        }
        /// <summary>
        /// Required in content, like InfoTextFontName.
        /// </summary>
        public string StatusParamFontName
        {
            get { return this.statusParamFontName; }
            set { this.statusParamFontName = value; }
        }
        /// <summary>
        /// Not serialized; null after loading until code assigns it.
        /// </summary>
        [ContentSerializerIgnore]
        public FontItem StatusParamFontItem
        {
            get { return this.statusParamFontItem; }
            set { this.statusParamFontItem = value; }
        }
        [ContentSerializer(Optional = true)]
        public bool ShowImage
        {
            get { return this.showImage; }
            set { this.showImage = value; }
        }
        [ContentSerializer(Optional = true)]
        public Vector2 ImageOffset
        {
            get { return this.imageOffset; }
            set { this.imageOffset = value; }
        }
        [ContentSerializer(Optional = true)]
        public bool ShowPrice
        {
            get { return this.showPrice; }
            set { this.showPrice = value; }
        }
        [ContentSerializer(Optional = true)]
        public Vector2 PriceOffset
        {
            get { return this.priceOffset; }
            set { this.priceOffset = value; }
        }
        [ContentSerializer(Optional = true)]
        public bool ShowCount
        {
            get { return this.showCount; }
            set { this.showCount = value; }
        }
        [ContentSerializer(Optional = true)]
        public Vector2 CountOffset
        {
            get { return this.countOffset; }
            set { this.countOffset = value; }
        }
        [ContentSerializer(Optional = true)]
        public bool ShowMaxCount
        {
            get { return this.showMaxCount; }
            set { this.showMaxCount = value; }
        }
        [ContentSerializer(Optional = true)]
        public Vector2 MaxCountOffset
        {
            get { return this.maxCountOffset; }
            set { this.maxCountOffset = value; }
        }
        /// <summary>
        /// The only serialized status-offset table. It has no Optional attribute, so content must
        /// include it, keyed by StatusParamType.
        /// </summary>
        public Dictionary<StatusParamType, Vector2> ContentStatusParamOffsetDic
        {
            get { return this.contentStatusParamOffsetDic; }
            set { this.contentStatusParamOffsetDic = value; }
        }
        /// <summary>
        /// Byte-keyed table that is skipped by the serializer, so it is null after loading unless
        /// code fills it.
        /// </summary>
        [ContentSerializerIgnore]
        public Dictionary<byte, Vector2> StatusParamOffsetDic
        {
            get { return this.statusParamOffsetDic; }
            set { this.statusParamOffsetDic = value; }
        }
        /// <summary>
        /// The base constructor runs first, so Show is already true here.
        /// </summary>
        public ItemLayoutData()
        {
            this.SelectCursorLayoutName = string.Empty;
        }
    }
}
