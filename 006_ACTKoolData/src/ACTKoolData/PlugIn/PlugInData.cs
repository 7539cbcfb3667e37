/*
 * Holds one plug-in file's data as separate name-keyed dictionaries: animations, animated
 * gimmicks, tiles and canvases, plus canvas links, the player gimmick, the tile size and an
 * item-to-link map. Setting TypeName also sets the PlugInType enum, which has no setter of its
 * own. The Get lookups for the string-keyed dictionaries go through Util.GetData. GetItemLinkData
 * calls TryGetValue directly. Every collection is assigned from outside, so each stays null until
 * the loader sets it.
 */
using System;
using System.Collections.Generic;
using ACTKoolData.Menu;

namespace ACTKoolData.PlugIn
{
    /// <summary>
    /// プラグインファイル(PlugIn\Type&lt;名前&gt;)のデータです。
    /// </summary>
    public class PlugInData
    {
        private string typeName;
        /// <summary>
        /// A cached enum form of typeName. It is kept in step only by the TypeName setter.
        /// </summary>
        private PlugInType plugInType;
        /// <summary>
        /// プラグインの種類名を取得または設定します。PlugInType も決まります。
        /// </summary>
        public string TypeName
        {
            get { return this.typeName; }
            set
            {
                // typeName is stored before parsing. If Enum.Parse then throws, the new name is
                // already kept while plugInType keeps its earlier value.
                this.typeName = value;
                // Enum.Parse is case-sensitive and throws ArgumentException for a name that is not
                // in PlugInType, and ArgumentNullException for null. The aliases "Horizontal" and
                // "Action" parse to the same value as "Gravity", so TypeName keeps the alias while
                // PlugInType compares equal to PlugInType.Gravity.
                this.plugInType = (PlugInType)Enum.Parse(typeof(PlugInType), value);
            }
        }

        /// <summary>
        /// プラグインの種類(TypeName と同じ名前)を取得します。
        /// </summary>
        public PlugInType PlugInType
        {
            get { return this.plugInType; }
        }

        private Dictionary<string, AnimeData> animeDataDic;
        /// <summary>
        /// アニメーションデータ辞書を取得または設定します。
        /// </summary>
        public Dictionary<string, AnimeData> AnimeDataDic
        {
            get { return this.animeDataDic; }
            set { this.animeDataDic = value; }
        }

        private Dictionary<string, AnimeGadgetData> animeGadgetDataDic;
        /// <summary>
        /// アニメーションギミックデータ辞書を取得または設定します。
        /// </summary>
        public Dictionary<string, AnimeGadgetData> AnimeGadgetDataDic
        {
            get { return this.animeGadgetDataDic; }
            set { this.animeGadgetDataDic = value; }
        }

        /// <summary>
        /// This name and PlayerGadgetData are separate fields: setting one leaves the other
        /// unchanged, so the caller must keep them consistent.
        /// </summary>
        private string playerGadgetName;
        /// <summary>
        /// プレイヤーのギミック名を取得または設定します。
        /// </summary>
        public string PlayerGadgetName
        {
            get { return this.playerGadgetName; }
            set { this.playerGadgetName = value; }
        }

        private AnimeGadgetData playerGadgetData;
        /// <summary>
        /// プレイヤーのギミックデータを取得または設定します。
        /// </summary>
        public AnimeGadgetData PlayerGadgetData
        {
            get { return this.playerGadgetData; }
            set { this.playerGadgetData = value; }
        }

        private Dictionary<string, TileData> tileDataDic;
        /// <summary>
        /// タイルデータ辞書を取得または設定します。
        /// </summary>
        public Dictionary<string, TileData> TileDataDic
        {
            get { return this.tileDataDic; }
            set { this.tileDataDic = value; }
        }

        private Dictionary<string, CanvasData> canvasDataDic;
        /// <summary>
        /// キャンバスデータ辞書を取得または設定します。
        /// </summary>
        public Dictionary<string, CanvasData> CanvasDataDic
        {
            get { return this.canvasDataDic; }
            set { this.canvasDataDic = value; }
        }

        /// <summary>
        /// An array rather than a dictionary, so links are kept in their read order and found by
        /// scanning, not by name.
        /// </summary>
        private CanvasLinkData[] canvasLinkDatas;
        /// <summary>
        /// キャンバスリンクデータを取得または設定します。
        /// </summary>
        public CanvasLinkData[] CanvasLinkDatas
        {
            get { return this.canvasLinkDatas; }
            set { this.canvasLinkDatas = value; }
        }

        /// <summary>
        /// Pixel size of one tile. As a ushort it ranges from 0 to 65535.
        /// </summary>
        private ushort tileWidth;
        /// <summary>
        /// タイルの幅を取得または設定します。
        /// </summary>
        public ushort TileWidth
        {
            get { return this.tileWidth; }
            set { this.tileWidth = value; }
        }

        private ushort tileHeight;
        /// <summary>
        /// タイルの高さを取得または設定します。
        /// </summary>
        public ushort TileHeight
        {
            get { return this.tileHeight; }
            set { this.tileHeight = value; }
        }

        /// <summary>
        /// Keyed by the ItemData object itself, so a lookup must pass a key that the dictionary's
        /// comparer for ItemData treats as equal.
        /// </summary>
        private Dictionary<ItemData, ItemLinkData> itemLinkDataDic;
        /// <summary>
        /// アイテムごとのアイテムリンクデータ辞書を取得または設定します。
        /// </summary>
        public Dictionary<ItemData, ItemLinkData> ItemLinkDataDic
        {
            get { return this.itemLinkDataDic; }
            set { this.itemLinkDataDic = value; }
        }

        /// <summary>
        /// アニメーションデータを取得します。
        /// </summary>
        /// <param name="key">名前です。</param>
        /// <returns>無い時は null を返します。</returns>
        public AnimeData GetAnimeData(string key)
        {
            return Util.GetData(this.animeDataDic, key);
        }

        /// <summary>
        /// アニメーションギミックデータを取得します。
        /// </summary>
        /// <param name="key">名前です。</param>
        /// <returns>無い時は null を返します。</returns>
        public AnimeGadgetData GetAnimeGadgetData(string key)
        {
            return Util.GetData(this.animeGadgetDataDic, key);
        }

        /// <summary>
        /// キャンバスデータを取得します。
        /// </summary>
        /// <param name="key">名前です。</param>
        /// <returns>無い時は null を返します。</returns>
        public CanvasData GetCanvasData(string key)
        {
            return Util.GetData(this.canvasDataDic, key);
        }

        /// <summary>
        /// タイルデータを取得します。
        /// </summary>
        /// <param name="key">名前です。</param>
        /// <returns>無い時は null を返します。</returns>
        public TileData GetTileData(string key)
        {
            return Util.GetData(this.tileDataDic, key);
        }

        /// <summary>
        /// アイテムのアイテムリンクデータを取得します。
        /// </summary>
        /// <param name="itemData">アイテムデータです。</param>
        /// <returns>無い時は null を返します。</returns>
        public ItemLinkData GetItemLinkData(ItemData itemData)
        {
            ItemLinkData itemLinkData;
            // On a missing key, TryGetValue sets the out value to default, so null is returned. A
            // null itemData throws ArgumentNullException, and an unassigned dictionary throws
            // NullReferenceException.
            this.itemLinkDataDic.TryGetValue(itemData, out itemLinkData);
            return itemLinkData;
        }
    }
}
