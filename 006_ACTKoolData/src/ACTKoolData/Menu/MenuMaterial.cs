/*
 * The base class for menu materials that have several status animations and one animation sheet.
 * InitializeName names the material, then names each status data after its byte key. TransformDraw
 * passes a frame to the animation sheet, and does nothing when no sheet is set.
 */
using System;
using System.Collections.Generic;

namespace ACTKoolData.Menu
{
    public class MenuMaterial : NameData
    {
        //状態別データ
        Dictionary<byte, ACTKoolData.Animation.StatusData> statusDataDic;
        /// <summary>
        /// The content serializer skips this dictionary, so it has to be assigned in code before
        /// InitializeName runs, because the loop there reads it.
        /// </summary>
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
                // Each status data is named with its key as decimal text; key 3 becomes "3".
                kvp.Value.InitializeName(kvp.Key.ToString());
            }
        }

        //状態データを介して描画する
        protected void TransformDraw(Microsoft.Xna.Framework.Graphics.SpriteBatch sb,
            ACTKoolData.Animation.FrameData frameData, DrawParam frameDrawParam, DrawParam drawParam, float layerDepth)
        {
            // With no animation sheet, the call quietly draws nothing.
            if (this.AnimeInfoData != null)
            {
                //アニメーション情報が設定されていたら
                this.AnimeInfoData.Draw(sb, frameData, frameDrawParam, drawParam, layerDepth);
            }
        }
    }
}
