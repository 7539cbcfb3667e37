/*
 * A menu item material that draws one animation frame. It can take the frame from a status data's
 * frame list together with the draw parameters for that moment, or it can take a frame and
 * parameters from the caller. Both paths end in the inherited TransformDraw, so nothing is drawn
 * unless AnimeInfoData is set.
 */
using System.Collections.Generic;

namespace ACTKoolData.Menu
{
    public class ItemData : MenuMaterial
    {
        //状態情報管理用の番号とデータの辞書
        System.Collections.Generic.Dictionary<StatusType, ACTKoolData.Animation.StatusData> contentStatusDataDic;
        /// <summary>
        /// Keyed by StatusType, unlike the byte-keyed StatusDataDic inherited from MenuMaterial. It
        /// is not read by anything in this class.
        /// </summary>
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
            // Picks the frame at frameIdx and asks the status data for that frame's parameters at
            // the given elapsed time. The result is then drawn on top of the overall drawParam.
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
            // For callers that already have a frame and its parameters; it skips the status data
            // lookup.
            this.TransformDraw(sb, frameData, frameDrawParam, drawParam, layerDepth);
        }
    }
}
