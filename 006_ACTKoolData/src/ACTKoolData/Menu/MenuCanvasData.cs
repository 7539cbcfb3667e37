using System;
using System.Collections.Generic;

#region MenuMaterial

namespace ACTKoolData.Menu
{
    public class MenuMaterial : NameData
    {
        //状態別データ
        Dictionary<byte, ACTKoolData.Animation.StatusData> statusDataDic;
        [Microsoft.Xna.Framework.Content.ContentSerializerIgnore]
        public Dictionary<byte, ACTKoolData.Animation.StatusData> StatusDataDic
        {
            get { return statusDataDic; }
            set { statusDataDic = value; }
        }

        //アニメーション情報データ
        ACTKoolData.Animation.AnimeInfoData animeInfoData;
        public ACTKoolData.Animation.AnimeInfoData AnimeInfoData
        {
            get { return animeInfoData; }
            set { animeInfoData = value; }
        }

        //演算系定義-------------------------------------------------------------

        public override void InitializeName(string name)
        {
            //自身の名前を初期化
            base.InitializeName(name);

            //状態データを回して初期化
            foreach (System.Collections.Generic.KeyValuePair<byte, ACTKoolData.Animation.StatusData> kvp in StatusDataDic)
            {
                kvp.Value.InitializeName(kvp.Key.ToString());
            }
        }

        //状態データを介して描画する
        protected void TransformDraw(Microsoft.Xna.Framework.Graphics.SpriteBatch sb,
            ACTKoolData.Animation.FrameData frameData, DrawParam frameDrawParam, DrawParam drawParam, float layerDepth)
        {
            if (this.AnimeInfoData != null)
            {
                //アニメーション情報が設定されていたら
                this.AnimeInfoData.Draw(sb, frameData, frameDrawParam, drawParam, layerDepth);
            }
        }
    }
}
#endregion

#region ItemData

namespace ACTKoolData.Menu
{
    public class ItemData : MenuMaterial
    {
        //状態情報管理用の番号とデータの辞書
        System.Collections.Generic.Dictionary<StatusType, ACTKoolData.Animation.StatusData> contentStatusDataDic;
        public Dictionary<StatusType, ACTKoolData.Animation.StatusData> ContentStatusDataDic
        {
            get { return contentStatusDataDic; }
            set { contentStatusDataDic = value; }
        }

        //アイテム情報データ
        ItemInfoData infoData;
        public ItemInfoData InfoData
        {
            get { return infoData; }
            set { infoData = value; }
        }

        /// <summary>
        /// 表示個数を渡して描画する
        /// </summary>
        /// <param name="sb"></param>
        /// <param name="statusData"></param>
        /// <param name="frameIdx"></param>
        /// <param name="time"></param>
        /// <param name="drawParam"></param>
        /// <param name="layerDepth"></param>
        public void Draw(Microsoft.Xna.Framework.Graphics.SpriteBatch sb, ACTKoolData.Animation.StatusData statusData,
            int frameIdx, System.TimeSpan time, DrawParam drawParam, float layerDepth)
        {
            this.TransformDraw(sb, statusData.FrameDatas[frameIdx], statusData.GetDrawParam(frameIdx, time), drawParam, layerDepth);
        }

        /// <summary>
        /// 矩形情報を渡して描画する
        /// </summary>
        /// <param name="sb"></param>
        /// <param name="frameData"></param>
        /// <param name="frameDrawParam"></param>
        /// <param name="drawParam"></param>
        /// <param name="layerDepth"></param>
        public void Draw(Microsoft.Xna.Framework.Graphics.SpriteBatch sb, ACTKoolData.Animation.FrameData frameData,
            DrawParam frameDrawParam, DrawParam drawParam, float layerDepth)
        {
            this.TransformDraw(sb, frameData, frameDrawParam, drawParam, layerDepth);
        }
    }
}
#endregion

#region CanvasLayoutData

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
            while (enumPartsLayoutData.MoveNext())
            {
                if (enumPartsLayoutData.Current.Value.UseSubCursor)
                {
                    //サブカーソル情報を使用する場合は処理の対象とする
                    //名前からデータに変換して読み込んでいる
                    enumPartsLayoutData.Current.Value.SubCursorLayoutData = menuCanvasData.GetCursorLayoutData(enumPartsLayoutData.Current.Value.SubCursorLayoutName);
                }
            }

            //アイテムレイアウト情報からカーソルで選択対象としている時にカーソル情報をセットする
            System.Collections.Generic.Dictionary<string, ItemLayoutData>.Enumerator enumItemLayoutData = this.ItemLayoutDataDic.GetEnumerator();
            while (enumItemLayoutData.MoveNext())
            {
                //カーソルで選択対象としている時は選択カーソル情報をセットする
                if (enumItemLayoutData.Current.Value.ForCursorSelect)
                    enumItemLayoutData.Current.Value.SelectCursorLayoutData = menuCanvasData.GetCursorLayoutData(enumItemLayoutData.Current.Value.SelectCursorLayoutName);
            }

            //カーソルレイアウト情報から結果がセレクトカーソルになっているものに対して名前からデータに変換して読み込んでいる
            int cursorNum = this.CursorLayoutDatas.Length;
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
#endregion
