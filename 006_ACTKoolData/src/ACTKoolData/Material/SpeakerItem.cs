/*
 * Wraps a single ReverbType so a speaker setting can be passed around as an object; the
 * constructor stores it through the property, and the same setter can change it later.
 */
namespace ACTKoolData.Material
{
    /// <summary>
    /// スピーカー設定を保持したクラス。
    /// </summary>
    public class SpeakerItem
    {
        #region リバーブ効果を表すフィールド

        private ReverbType reverbType;
        /// <summary>
        /// スピーカーのリバーブ効果を表す種類を取得または設定します。
        /// </summary>
        public ReverbType ReverbType
        {
            get { return this.reverbType; }
            set { this.reverbType = value; }
        }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// インスタンスを初期化します。
        /// </summary>
        /// <param name="reverbType">スピーカーのリバーブの効果を示す種類。</param>
        public SpeakerItem(ReverbType reverbType)
        {
            this.ReverbType = reverbType;
        }

        #endregion
    }
}
