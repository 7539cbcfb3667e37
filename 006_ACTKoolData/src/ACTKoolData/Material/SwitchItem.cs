/*
 * Holds an on/off flag together with the value it started from, so Initialize can put the flag
 * back at any time. The switch kind is fixed when the item is built.
 */
namespace ACTKoolData.Material
{
    /// <summary>
    /// スイッチ(オン/オフ)の素材です。
    /// </summary>
    public class SwitchItem : NameData
    {
        private SwitchType switchType;
        /// <summary>
        /// スイッチの種類を取得します。User の時はユーザースイッチです。
        /// </summary>
        public SwitchType SwitchType
        {
            get { return this.switchType; }
        }

        /// <summary>
        /// Copied from the constructor argument and never changed, so it is the reset target for
        /// Initialize.
        /// </summary>
        private bool init;
        private bool on;
        /// <summary>
        /// オンかを取得または設定します。
        /// </summary>
        public bool On
        {
            get { return this.on; }
            set { this.on = value; }
        }

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="switchType">スイッチの種類です。</param>
        /// <param name="on">初期値です。</param>
        public SwitchItem(SwitchType switchType, bool on)
        {
            this.switchType = switchType;
            this.init = on;
            this.on = on;
        }

        /// <summary>
        /// 初期値に戻します。
        /// </summary>
        public void Initialize()
        {
            // Writes the field directly. Unlike MemoryItem, there is no linked item to update.
            this.on = this.init;
        }
    }
}
