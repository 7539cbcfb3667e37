/*
 * Holds a numeric value with a fixed initial value. The value can be paired with a second
 * MemoryItem that acts as its maximum. The pairing is enforced in the Value setter: lowering the
 * maximum pulls the linked value down, and raising the value caps it at the maximum. Initialize
 * goes through the same setter, so a reset to the initial value also obeys the pairing.
 */
namespace ACTKoolData.Material
{
    /// <summary>
    /// メモリ(数値)の素材です。
    /// </summary>
    public class MemoryItem : NameData
    {
        private MemoryType memoryType;
        /// <summary>
        /// メモリの種類を取得します。User の時はユーザーメモリです。
        /// </summary>
        public MemoryType MemoryType
        {
            get { return this.memoryType; }
        }

        private float init;
        /// <summary>
        /// 初期値を取得します。
        /// </summary>
        public float Init
        {
            get { return this.init; }
        }

        /// <summary>
        /// The setter writes the field first and then adjusts only through linkMemoryItem. Each
        /// side is therefore bound only if its own link is set.
        /// </summary>
        private float value;
        /// <summary>
        /// 値を取得または設定します。最大値のメモリと組の時は、その値を超えません。
        /// 最大値のメモリを下げた時は、組のメモリもその値まで下がります。
        /// </summary>
        public float Value
        {
            get { return this.value; }
            set
            {
                this.value = value;
                if (this.linkMemoryItem == null) return;
                // On the maximum side, the linked value is lowered directly through its field,
                // which skips the linked item's own setter. Example: the maximum goes from 100 to
                // 50 while the value is 80, so the value becomes 50. Raising the maximum leaves
                // the value alone.
                if (this.maxType)
                {
                    if (this.linkMemoryItem.value > this.value) this.linkMemoryItem.value = this.value;
                }
                else if (this.value > this.linkMemoryItem.value) this.value = this.linkMemoryItem.value;
            }
        }

        /// <summary>
        /// Which role this item plays in the pair is decided by MaxType, not by the link.
        /// </summary>
        private MemoryItem linkMemoryItem;
        /// <summary>
        /// 組になるメモリ(値と最大値)を取得または設定します。
        /// </summary>
        public MemoryItem LinkMemoryItem
        {
            get { return this.linkMemoryItem; }
            set { this.linkMemoryItem = value; }
        }

        private bool maxType;
        /// <summary>
        /// 組の最大値側のメモリかを取得または設定します。
        /// </summary>
        public bool MaxType
        {
            get { return this.maxType; }
            set { this.maxType = value; }
        }

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="memoryType">メモリの種類です。</param>
        /// <param name="initValue">初期値です。</param>
        public MemoryItem(MemoryType memoryType, float initValue)
        {
            this.memoryType = memoryType;
            this.init = initValue;
            this.value = initValue;
        }

        /// <summary>
        /// 値を初期値に戻します。
        /// </summary>
        public void Initialize()
        {
            // Uses the property, not the field, so an initial value above a linked maximum is
            // capped on reset.
            this.Value = this.init;
        }
    }
}
