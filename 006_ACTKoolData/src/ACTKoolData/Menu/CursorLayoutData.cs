/*
 * Holds one cursor layout loaded through the XNA content pipeline: serialized names and settings
 * sit beside runtime-only references marked ContentSerializerIgnore, which stay null after loading
 * until other code assigns them. Movement is set per direction by a link button type plus an
 * integer move parameter, and OK and Cancel each carry a link button type and a result data
 * object. Members marked Optional may be left out of the source XML and then keep their default
 * values, such as false, zero or the first enum value; unmarked members need an element in the
 * XML.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using ACTKoolData.Menu;
using ACTKoolData.Material;
 
namespace ACTKoolData.Menu
{
    /// <summary>
    /// カーソルレイアウトデータを保持する。
    /// </summary>
    public class CursorLayoutData : LayoutData
    {
        #region プロパティ

        /// <summary>
        /// カーソルデータ
        /// </summary>
        [ContentSerializerIgnore]
        public CursorData CursorData
        {
            // Not serialized, so the loaded value is null until it is set at runtime.
            get;
            set;
        }

        /// <summary>
        /// メモリ名
        /// </summary>
        public string MemoryName
        {
            // Stored by name and required in the XML, since it has no Optional flag, unlike the
            // flag and link properties below.
            get;
            set;
        }

        /// <summary>
        /// メモリアイテム
        /// </summary>
        [ContentSerializerIgnore]
        public MemoryItem MemoryItem
        {
            // Ignored by the serializer; MemoryName is the only memory value kept in content, so
            // this reference has to be filled in after load.
            get;
            set;
        }

        /// <summary>
        /// 系移行時のカーソル変更データ
        /// </summary>
        public ChangeCursorData EnterChangeCursorData
        {
            get;
            set;
        }

        /// <summary>
        /// 抜ける時のカーソル変更データ
        /// </summary>
        public ChangeCursorData LeaveChangeCursorData
        {
            get;
            set;
        }

        /// <summary>
        /// 初期アクション種別
        /// </summary>
        public InitActionType InitActionType
        {
            // Required, unlike InitLinkButtonType below, which falls back to the first ButtonType
            // value when it is omitted.
            get;
            set;
        }

        /// <summary>
        /// 初期リンクボタン種別
        /// </summary>
        [ContentSerializer(Optional = true)]
        public ButtonType InitLinkButtonType
        {
            get;
            set;
        }

        /// <summary>
        /// リンクしているカーソルを全て表示するか？
        /// </summary>
        [ContentSerializer(Optional = true)]
        public bool ShowLinkCursorGroupAll
        {
            get;
            set;
        }

        /// <summary>
        /// 2番目にループ
        /// </summary>
        [ContentSerializer(Optional = true)]
        public bool LoopToSecond
        {
            get;
            set;
        }

        /// <summary>
        /// 選択しているサブカーソルグループだけ表示
        /// </summary>
        [ContentSerializer(Optional = true)]
        public bool ShowSelectSubCursorGroupOnly
        {
            get;
            set;
        }

        /// <summary>
        /// ショップ用か？
        /// </summary>
        [ContentSerializer(Optional = true)]
        public bool ForShop
        {
            get;
            set;
        }

        /// <summary>
        /// グループレイアウトデータ名リスト
        /// </summary>
        public List<string> GroupLayoutDataNameList
        {
            // Only these names are serialized for the group layouts; GroupLayoutDatas is excluded,
            // so it is null after loading until it is assigned.
            get;
            set;
        }

        [ContentSerializerIgnore]
        public LayoutData[] GroupLayoutDatas
        {
            get;
            set;
        }

        /// <summary>
        /// ↑のリンクボタン種別
        /// </summary>
        [ContentSerializer(Optional = true)]
        public ButtonType UpLinkButtonType
        {
            get;
            set;
        }

        /// <summary>
        /// ↑移動パラメータ
        /// </summary>
        [ContentSerializer(Optional = true)]
        public int UpMoveParam
        {
            // Defaults to 0 when the element is missing; each direction pairs a ButtonType with
            // one of these integer parameters.
            get;
            set;
        }

        /// <summary>
        /// ↓のリンクボタン種別
        /// </summary>
        [ContentSerializer(Optional = true)]
        public ButtonType DownLinkButtonType
        {
            get;
            set;
        }

        /// <summary>
        /// ↓移動パラメータ
        /// </summary>
        [ContentSerializer(Optional = true)]
        public int DownMoveParam
        {
            get;
            set;
        }

        /// <summary>
        /// ←のリンクボタン種別
        /// </summary>
        [ContentSerializer(Optional = true)]
        public ButtonType LeftLinkButtonType
        {
            get;
            set;
        }

        /// <summary>
        /// ←移動パラメータ
        /// </summary>
        [ContentSerializer(Optional = true)]
        public int LeftMoveParam
        {
            get;
            set;
        }

        /// <summary>
        /// →のリンクボタン種別
        /// </summary>
        [ContentSerializer(Optional = true)]
        public ButtonType RightLinkButtonType
        {
            get;
            set;
        }

        /// <summary>
        /// →移動パラメータ
        /// </summary>
        [ContentSerializer(Optional = true)]
        public int RightMoveParam
        {
            get;
            set;
        }

        /// <summary>
        /// OKのリンクボタン種別
        /// </summary>
        [ContentSerializer(Optional = true)]
        public ButtonType OKLinkButtonType
        {
            get;
            set;
        }

        /// <summary>
        /// キャンセルのリンクボタン種別
        /// </summary>
        [ContentSerializer(Optional = true)]
        public ButtonType CancelLinkButtonType
        {
            get;
            set;
        }

        /// <summary>
        /// OKカーソル結果データ
        /// </summary>
        public CursorResultData OKCursorResultData
        {
            // Required in the XML, as is CancelCursorResultData, so a missing element fails the
            // import rather than leaving null.
            get;
            set;
        }

        /// <summary>
        /// キャンセルカーソル結果データ
        /// </summary>
        public CursorResultData CancelCursorResultData
        {
            get;
            set;
        }

        #endregion
    }
}
