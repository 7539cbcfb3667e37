/*
 * Holds one canvas's layouts for parts, items and cursors; Initialize turns the cursor names they
 * store into cursor objects. Each lookup goes through the owning MenuCanvasData's
 * GetCursorLayoutData, so its cursor dictionary must be filled first. All three collections here
 * must be non-null. Only entries whose flag calls for a cursor are resolved; the others keep
 * whatever cursor object they had.
 */
namespace ACTKoolData.Menu
{
    /// <summary>
    /// メニューキャンバス上に表示する情報定義
    /// </summary>
    public class CanvasLayoutData
    {
        //パーツ別レイアウト情報
        private System.Collections.Generic.Dictionary<string, PartsLayoutData> partsLayoutDataDic;
        public System.Collections.Generic.Dictionary<string, PartsLayoutData> PartsLayoutDataDic
        {
            get { return partsLayoutDataDic; }
            set { partsLayoutDataDic = value; }
        }

        //アイテム別レイアウト情報
        private System.Collections.Generic.Dictionary<string, ItemLayoutData> itemLayoutDataDic;
        public System.Collections.Generic.Dictionary<string, ItemLayoutData> ItemLayoutDataDic
        {
            get { return itemLayoutDataDic; }
            set { itemLayoutDataDic = value; }
        }

        //カーソルレイアウト情報
        private CursorLayoutData[] cursorLayoutDatas;
        public CursorLayoutData[] CursorLayoutDatas
        {
            get { return cursorLayoutDatas; }
            set { cursorLayoutDatas = value; }
        }

        /// <summary>
        /// 所属しているデータにインナー要素から要素間の情報を埋める
        /// </summary>
        /// <param name="menuCanvasData"></param>
        public void Initialize(MenuCanvasData menuCanvasData)
        {
            //パーツレイアウト情報からサブカーソル情報をセットする
            System.Collections.Generic.Dictionary<string, PartsLayoutData>.Enumerator enumPartsLayoutData = this.PartsLayoutDataDic.GetEnumerator();
            // Only properties of the values are set and the dictionary itself is unchanged, so the
            // enumeration stays valid while resolving.
            while (enumPartsLayoutData.MoveNext())
            {
                // UseSubCursor gates the lookup, so SubCursorLayoutName is read only when a sub
                // cursor is in use.
                if (enumPartsLayoutData.Current.Value.UseSubCursor)
                {
                    //サブカーソル情報を使用する場合は処理の対象とする
                    //名前からデータに変換して読み込んでいる
                    enumPartsLayoutData.Current.Value.SubCursorLayoutData = menuCanvasData.GetCursorLayoutData(enumPartsLayoutData.Current.Value.SubCursorLayoutName);
                }
            }

            //アイテムレイアウト情報からカーソルで選択対象としている時にカーソル情報をセットする
            System.Collections.Generic.Dictionary<string, ItemLayoutData>.Enumerator enumItemLayoutData = this.ItemLayoutDataDic.GetEnumerator();
            // Items with ForCursorSelect false are skipped and keep their SelectCursorLayoutData
            // unchanged.
            while (enumItemLayoutData.MoveNext())
            {
                //カーソルで選択対象としている時は選択カーソル情報をセットする
                if (enumItemLayoutData.Current.Value.ForCursorSelect)
                    enumItemLayoutData.Current.Value.SelectCursorLayoutData = menuCanvasData.GetCursorLayoutData(enumItemLayoutData.Current.Value.SelectCursorLayoutName);
            }

            //カーソルレイアウト情報から結果がセレクトカーソルになっているものに対して名前からデータに変換して読み込んでいる
            int cursorNum = this.CursorLayoutDatas.Length;
            // The OK and Cancel results of each cursor are checked separately, and a name is
            // resolved only for a result whose type is SelectCursor.
            for (int i = 0; i < cursorNum; i++)
            {
                ACTKoolData.Menu.CursorLayoutData cursorLayoutData = this.CursorLayoutDatas[i];
                if (cursorLayoutData.OKCursorResultData.ResultType == CursorResultType.SelectCursor)
                    cursorLayoutData.OKCursorResultData.SelectCursorLayoutData = menuCanvasData.GetCursorLayoutData(cursorLayoutData.OKCursorResultData.SelectCursorLayoutName);
                if (cursorLayoutData.CancelCursorResultData.ResultType == CursorResultType.SelectCursor)
                    cursorLayoutData.CancelCursorResultData.SelectCursorLayoutData = menuCanvasData.GetCursorLayoutData(cursorLayoutData.CancelCursorResultData.SelectCursorLayoutName);
            }
        }

        /// <summary>
        /// キー値を渡して持っているパーツレイアウト情報から対象のパーツレイアウト情報を返す
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public PartsLayoutData GetPartsLayoutData(string key)
        {
            // Both layout getters pass the matching dictionary and the key to Util.GetData.
            return Util.GetData<PartsLayoutData>(this.PartsLayoutDataDic, key);
        }

        /// <summary>
        /// キー値を渡して持っているアイテムレイアウト情報から対象のアイテムレイアウト情報を返す
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public ItemLayoutData GetItemLayoutData(string key)
        {
            return Util.GetData<ItemLayoutData>(this.ItemLayoutDataDic, key);
        }
    }
}
