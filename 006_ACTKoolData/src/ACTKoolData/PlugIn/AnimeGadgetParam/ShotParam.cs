/*
 * Wraps an optional array of ShotData; UseShot is true whenever the array is non-null, so an empty
 * array still counts as using shots, while content without the element leaves it null and UseShot
 * false.
 */
using Microsoft.Xna.Framework.Content;

namespace ACTKoolData.PlugIn.AnimeGadgetParam
{
    public class ShotParam
    {
        #region 射出情報を持つフィールド

        private ShotData[] shotDatas;
        /// <summary>
        /// アニメギミックから射出する情報を保持したデータを取得または設定します。
        /// </summary>
        [ContentSerializer(Optional = true)]
        public ShotData[] ShotDatas
        {
            get { return this.shotDatas; }
            set { this.shotDatas = value; }
        }

        #endregion

        #region 射出データを保持しているかのプロパティ

        /// <summary>
        /// 射出データを保持しているか（使用するのか）を取得します。
        /// </summary>
        public bool UseShot
        {
            get { return null != this.ShotDatas; }
        }

        #endregion
    }
}
