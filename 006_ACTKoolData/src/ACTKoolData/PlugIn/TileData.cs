/*
 * Holds the map's tile definitions. TileData pairs a tileset texture with its column and row
 * counts and a two-dimensional TileParam array. Each TileParam gives one tile's wall style and
 * what triggers a change: touch, a switch, or elapsed time. It also gives what the change does:
 * swap to another tile, play a sound, spawn a gadget, set a switch or memory value, or add HP,
 * coins or score. Most references are stored twice: a name or position that the content serializer
 * reads, and an object marked ContentSerializerIgnore, which stays null after deserialization
 * until something assigns it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using KoolData = ACTKoolData;
using Material = ACTKoolData.Material;

namespace ACTKoolData.PlugIn
{
    /// <summary>
    /// マップで使用するタイル情報
    /// </summary>
    public class TileParam
    {
        #region プロパティ

        /// <summary>
        /// 壁属性
        /// </summary>
        public WallStyle WallStyle { get; set; }

        #region 加算分

        /// <summary>
        /// HP加算
        /// </summary>
        [ContentSerializer(Optional = true)]
        public float AddHP { get; set; }

        #endregion

        #region 条件設定

        /// <summary>
        /// 接触で変化させるかどうか
        /// </summary>
        [ContentSerializer(Optional = true)]
        public bool TriggerTouch { get; set; }

        /// <summary>
        /// スイッチ名(空白で条件指定しない)
        /// </summary>
        [ContentSerializer(Optional = true)]
        public string TriggerSwitchName { get; set; }

        /// <summary>
        /// スイッチアイテムデータ
        /// </summary>
        [ContentSerializerIgnore]
        public Material.SwitchItem TriggerSwitchItem { get; set; }

        /// <summary>
        /// 一定時間経過で変化させるかどうか
        /// </summary>
        [ContentSerializer(Optional = true)]
        public bool TriggerTime { get; set; }

        /// <summary>
        /// 一定時間経過
        /// </summary>
        [ContentSerializer(Optional = true)]
        public float TriggerChangeTime { get; set; }

        #endregion

        #region 実行

        /// <summary>
        /// 変化タイルの番号
        /// </summary>
        [ContentSerializer(Optional = true)]
        public Point ChangeTilePos { get; set; }

        /// <summary>
        /// 変化タイルのタイル情報
        /// </summary>
        [ContentSerializerIgnoreAttribute]
        public TileParam ChangeTileParam { get; set; }

        /// <summary>
        /// サウンド効果ファイル名
        /// </summary>
        [ContentSerializer(Optional = true)]
        public string PlaySEName { get; set; }

        /// <summary>
        /// サウンド効果データ
        /// </summary>
        [ContentSerializerIgnoreAttribute]
        public Material.SEItem PlaySEItem { get; set; }

        /// <summary>
        /// 生成ギミック名
        /// </summary>
        [ContentSerializer(Optional = true)]
        public string CreateGadgetName { get; set; }

        /// <summary>
        /// 生成ギミックデータ
        /// </summary>
        [ContentSerializerIgnore]
        public AnimeGadgetData CreateGadgetData { get; set; }

        /// <summary>
        /// 変化を起こすスイッチ名称、空は変化なし
        /// </summary>
        [ContentSerializer(Optional = true)]
        public string ChangeSwitchName { get; set; }

        /// <summary>
        /// 変化を起こすスイッチ
        /// </summary>
        [ContentSerializerIgnore]
        public Material.SwitchItem ChangeSwitchItem { get; set; }

        /// <summary>
        /// 変化を起こすスイッチをONにする
        /// </summary>
        [ContentSerializer(Optional = true)]
        public bool ChangeOn { get; set; }

        /// <summary>
        /// 変化を起こす記録名称、空は変化なし
        /// </summary>
        [ContentSerializer(Optional = true)]
        public string ChangeMemoryName { get; set; }

        /// <summary>
        /// 変化を起こす記録
        /// </summary>
        [ContentSerializerIgnore]
        public Material.MemoryItem ChangeMemoryItem { get; set; }

        /// <summary>
        /// 記録の変化量
        /// </summary>
        [ContentSerializer(Optional = true)]
        public float ChangeMemoryValue { get; set; }

        /// <summary>
        /// コイン増加量
        /// </summary>
        [ContentSerializer(Optional = true)]
        public float AddCoin { get; set; }

        /// <summary>
        /// スコア増加量
        /// </summary>
        [ContentSerializer(Optional = true)]
        public float AddScore { get; set; }

        #endregion

        #endregion

        #region コンストラクタ

        /// <summary>
        /// TileParamのデフォルトコンストラクタ
        /// </summary>
        public TileParam()
        {
            // The serialized name properties are Optional, so any that are absent from the content
            // keep these empty strings rather than null. An empty name is the value that means no
            // switch condition or no change, so callers can compare against string.Empty without
            // checking for null first.
            ChangeMemoryName = ChangeSwitchName = CreateGadgetName = PlaySEName = TriggerSwitchName = string.Empty;
        }

        #endregion
    }
    /// <summary>
    /// マップを構成するタイルのデータクラス
    /// マップタイルサイズ×タイル列数＝タイル情報の配列横幅
    /// マップタイルサイズ×タイル行数＝タイル情報の配列縦幅
    /// </summary>
    public class TileData
    {
        /// <summary>
        /// マップ構成に必要なテクスチャの名前
        /// </summary>
        string textureName;
        /// <summary>
        /// TextureName is plain storage with no validation and no link to Texture. Setting the name
        /// does not load or replace the texture, and assigning a texture does not update the name.
        /// </summary>
        public string TextureName
        {
            set { textureName = value; }
            get { return textureName; }
        }
        /// <summary>
        /// タイル配列の元画像
        /// </summary>
        Texture2D texture;
        /// <summary>
        /// Nothing in this class loads the texture from TextureName, so Texture remains null until
        /// some caller assigns it.
        /// </summary>
        public Texture2D Texture
        {
            set { texture = value; }
            get { return texture; }
        }
        /// <summary>
        /// タイルの横列数
        /// </summary>
        int tileColumnCount;
        /// <summary>
        /// The column and line counts are independent of TileParams. Changing either count does not
        /// resize the array, so whoever sets them must keep them consistent with the array's
        /// dimensions.
        /// </summary>
        public int TileColumnCount
        {
            set { tileColumnCount = value; }
            get { return tileColumnCount; }
        }
        /// <summary>
        /// タイルの縦行数
        /// </summary>
        int tileLineCount;
        /// <summary>
        /// TileLineCount counts rows and TileColumnCount counts columns, so a tileset of 8 columns
        /// and 4 lines holds 32 tiles.
        /// </summary>
        public int TileLineCount
        {
            set { tileLineCount = value; }
            get { return tileLineCount; }
        }
        /// <summary>
        /// タイルの特性配列
        /// </summary>
        TileParam[,] tileParams;
        /// <summary>
        /// The array is handed out by reference, so a caller that reads TileParams can change tiles
        /// in place, and every holder of the array sees the change.
        /// </summary>
        public TileParam[,] TileParams
        {
            set { tileParams = value; }
            get { return tileParams; }
        }
    }
}
