/*
 * Groups three name-keyed dictionaries of layout data for one content canvas: parts layouts, item
 * layouts and cursor layouts. None is created here, so each stays null until a caller assigns one,
 * and reading a missing name with the indexer throws KeyNotFoundException.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;

namespace ACTKoolData.Menu
{
    public class ContentCanvasLayoutData
    {
        #region パーツレイアウト一覧と名前をキーに持つ辞書

        private Dictionary<string, ContentPartsLayoutData> partsLayoutDataDic;
        /// <summary>
        /// パーツレイアウトデータの名前データを取得または設定します。
        /// このパーツレイアウト一覧データは、 PartsPane 内にリスト化した
        /// パーツの名称です。
        /// </summary>
        public Dictionary<string, ContentPartsLayoutData> PartsLayoutDataDic
        {
            get { return this.partsLayoutDataDic; }
            set { this.partsLayoutDataDic = value; }
        }

        #endregion

        #region アイテムレイアウト一覧と名前をキーに持つ辞書

        private Dictionary<string, ItemLayoutData> itemLayoutDataDic;
        /// <summary>
        /// アイテムレイアウト一覧と名前に紐ずいた辞書を取得、設定します。
        /// </summary>
        public Dictionary<string, ItemLayoutData> ItemLayoutDataDic
        {
            get { return this.itemLayoutDataDic; }
            set { this.itemLayoutDataDic = value; }
        }

        #endregion

        #region カーソルレイアウトと名前を持つ辞書を表すフィールド

        /// <summary>
        /// Like the other two dictionaries, assigning through the setter replaces the whole map
        /// rather than merging entries into it.
        /// </summary>
        private Dictionary<string, CursorLayoutData> cursorLayoutDataDic;
        /// <summary>
        /// カーソルレイアウトの辞書を取得または設定します。
        /// </summary>
        public Dictionary<string, CursorLayoutData> CursorLayoutDataDic
        {
            get { return this.cursorLayoutDataDic; }
            set { this.cursorLayoutDataDic = value; }
        }

        #endregion
    }
}
