/*
 * Describes one item entry in a menu. It holds the names of the item's info text, target memory
 * and SE, of its visibility switch, and of the switch and memory it changes, plus counts, a price
 * and a list of parameter entries. Each name is the serialized form; the matching object property
 * is excluded from content and set by other code after loading. IsVisible reads the bound
 * visibility switch, and the constructor gives the three optional names empty strings.
 */
using System.Collections.Generic;

namespace ACTKoolData.Menu
{
    public class ItemInfoData
    {
        //説明文素材
        public string InfoTextName
        {
            get { return infoTextName; }
            set { infoTextName = value; }
        }
        private string infoTextName;

        /// <summary>
        /// Excluded from content, so it stays null after loading until something assigns it.
        /// </summary>
        [Microsoft.Xna.Framework.Content.ContentSerializerIgnore]
        public ACTKoolData.Material.TextItem InfoTextItem
        {
            get { return infoTextItem; }
            set { infoTextItem = value; }
        }
        private ACTKoolData.Material.TextItem infoTextItem;

        //セット先のメモリ素材
        public string SetMemoryName
        {
            get { return setMemoryName; }
            set { setMemoryName = value; }
        }
        private string setMemoryName;

        [Microsoft.Xna.Framework.Content.ContentSerializerIgnore]
        public ACTKoolData.Material.MemoryItem SetMemoryItem
        {
            get { return setMemoryItem; }
            set { setMemoryItem = value; }
        }
        private ACTKoolData.Material.MemoryItem setMemoryItem;

        //購入時に流すSE素材
        public string PlaySEName
        {
            get { return playSEName; }
            set { playSEName = value; }
        }
        private string playSEName;
        [Microsoft.Xna.Framework.Content.ContentSerializerIgnore]
        public ACTKoolData.Material.SEItem PlaySEItem
        {
            get { return playSEItem; }
            set { playSEItem = value; }
        }
        private ACTKoolData.Material.SEItem playSEItem;

        //アイテム取得数
        public int GetCount
        {
            get { return getCount; }
            set { getCount = value; }
        }
        private int getCount;

        //アイテム取得上限
        public int MaxCount
        {
            get { return maxCount; }
            set { maxCount = value; }
        }
        private int maxCount;

        //現在の価格
        public int Price
        {
            get { return price; }
            set { price = value; }
        }
        private int price;

        //表示切り替えを使用するか
        public bool CheckVisibleSwitch
        {
            get { return checkVisibleSwitch; }
            set { checkVisibleSwitch = value; }
        }
        private bool checkVisibleSwitch;

        /// <summary>
        /// Optional in content; when absent, it keeps the empty string from the constructor instead
        /// of becoming null.
        /// </summary>
        [Microsoft.Xna.Framework.Content.ContentSerializer(Optional = true)]
        public string VisibleSwitchName
        {
            get { return visibleSwitchName; }
            set { visibleSwitchName = value; }
        }
        private string visibleSwitchName;

        [Microsoft.Xna.Framework.Content.ContentSerializerIgnore]
        public ACTKoolData.Material.SwitchItem VisibleSwitchItem
        {
            get { return visibleSwitchItem; }
            set { visibleSwitchItem = value; }
        }
        private ACTKoolData.Material.SwitchItem visibleSwitchItem;

        //表示フラグ(Visibilityプロパティが使われているので合わせて
        [Microsoft.Xna.Framework.Content.ContentSerializerIgnore]
        public bool IsVisible
        {
            // With no switch bound the item is always visible; otherwise visibility follows the
            // switch's On state. CheckVisibleSwitch is not read here, so only whether
            // VisibleSwitchItem was assigned matters.
            get { return this.VisibleSwitchItem == null ? true : this.VisibleSwitchItem.On; }
        }

        //購入時にスイッチを変動させるかどうか
        public bool ChangeSwitch
        {
            get { return changeSwitch; }
            set { changeSwitch = value; }
        }
        private bool changeSwitch;

        [Microsoft.Xna.Framework.Content.ContentSerializer(Optional = true)]
        public string ChangeSwitchName
        {
            get { return changeSwitchName; }
            set { changeSwitchName = value; }
        }
        private string changeSwitchName;

        //変動させるスイッチ素材
        [Microsoft.Xna.Framework.Content.ContentSerializerIgnore]
        public ACTKoolData.Material.SwitchItem ChangeSwitchItem
        {
            get { return changeSwitchItem; }
            set { changeSwitchItem = value; }
        }
        private ACTKoolData.Material.SwitchItem changeSwitchItem;

        //スイッチを変動させる状態にセットするなら正解にする
        [Microsoft.Xna.Framework.Content.ContentSerializer(Optional = true)]
        public bool SwitchOn
        {
            get { return switchOn; }
            set { switchOn = value; }
        }
        private bool switchOn;

        //購入時にメモリを変動させるかどうか
        public bool ChangeMemory
        {
            get { return changeMemory; }
            set { changeMemory = value; }
        }
        private bool changeMemory;

        [Microsoft.Xna.Framework.Content.ContentSerializer(Optional = true)]
        public string ChangeMemoryName
        {
            get { return changeMemoryName; }
            set { changeMemoryName = value; }
        }
        private string changeMemoryName;

        //変動させるメモリ素材
        [Microsoft.Xna.Framework.Content.ContentSerializerIgnore]
        public ACTKoolData.Material.MemoryItem ChangeMemoryItem
        {
            get { return changeMemoryItem; }
            set { changeMemoryItem = value; }
        }
        private ACTKoolData.Material.MemoryItem changeMemoryItem;

        //購入時にメモリを加算するか(falseは減算)
        [Microsoft.Xna.Framework.Content.ContentSerializer(Optional = true)]
        public bool AddMemory
        {
            get { return addMemory; }
            set { addMemory = value; }
        }
        private bool addMemory;

        //変動させるメモリ素材との加減算値
        [Microsoft.Xna.Framework.Content.ContentSerializer(Optional = true)]
        public float MemoryValue
        {
            get { return memoryValue; }
            set { memoryValue = value; }
        }
        private float memoryValue;

        /// <summary>
        /// Not created in the constructor, so it is null unless content or code assigns it.
        /// </summary>
        public List<ACTKoolData.Menu.ItemParamData> ItemParamDataList
        {
            get { return itemParamDataList; }
            set { itemParamDataList = value; }
        }
        private List<ACTKoolData.Menu.ItemParamData> itemParamDataList;

        /// <summary>
        /// Sets the three optional names to "" so readers get an empty string instead of null when
        /// content omits them; the other names and the list are left null.
        /// </summary>
        public ItemInfoData()
        {
            //このmanagerのNullエラー回避
            this.ChangeMemoryName = this.ChangeSwitchName = this.VisibleSwitchName = "";
        }
    }
}
