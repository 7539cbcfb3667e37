/*
 * A branch condition on one button. It pairs a button with the state that button must be in.
 * StatusType takes ButtonStatusType values, where several names share the value of Press or
 * Impact.
 */
namespace ACTKoolData.PlugIn
{
    /// <summary>
    /// 分岐のボタン条件のデータです。
    /// </summary>
    public class ButtonConditionData
    {
        private ButtonType type;
        /// <summary>
        /// ボタンを取得または設定します。
        /// </summary>
        public ButtonType Type
        {
            get { return this.type; }
            set { this.type = value; }
        }

        private ButtonStatusType statusType;
        /// <summary>
        /// ボタンの状態を取得または設定します。
        /// </summary>
        public ButtonStatusType StatusType
        {
            get { return this.statusType; }
            set { this.statusType = value; }
        }
    }
}
