/*
 * Describes the gimmick that joins the player when an item is used. It is named by
 * AnimeGadgetName, and its resolved data sits in AnimeGadgetData. ConnectIndex picks a connection
 * slot, and CheckConnects turns that slot number into its Connect value.
 */
namespace ACTKoolData.PlugIn
{
    /// <summary>
    /// アイテムを使った時にプレイヤーに連結するギミックのデータです。
    /// </summary>
    public class ItemLinkData
    {
        /// <summary>
        /// There are four entries, one per slot, matching ProjectData.MaxConnect = 4. So
        /// CheckConnects[ConnectIndex] needs ConnectIndex from 0 to 3; for example, index 2 gives
        /// Connect.Connect2, and index 4 throws IndexOutOfRangeException.
        /// </summary>
        private static readonly Connect[] checkConnects = { Connect.Connect0, Connect.Connect1, Connect.Connect2, Connect.Connect3 };
        /// <summary>
        /// 連結番号の順の切断ビットを取得します。
        /// </summary>
        public static Connect[] CheckConnects
        {
            get { return ItemLinkData.checkConnects; }
        }

        private string animeGadgetName;
        /// <summary>
        /// 連結するギミック名を取得または設定します。
        /// </summary>
        public string AnimeGadgetName
        {
            get { return this.animeGadgetName; }
            set { this.animeGadgetName = value; }
        }

        private AnimeGadgetData animeGadgetData;
        /// <summary>
        /// 連結するギミックデータを取得または設定します。
        /// </summary>
        public AnimeGadgetData AnimeGadgetData
        {
            get { return this.animeGadgetData; }
            set { this.animeGadgetData = value; }
        }

        /// <summary>
        /// The type is byte, but only 0 to 3 can index CheckConnects.
        /// </summary>
        private byte connectIndex;
        /// <summary>
        /// 連結番号を取得または設定します。
        /// </summary>
        public byte ConnectIndex
        {
            get { return this.connectIndex; }
            set { this.connectIndex = value; }
        }

        private Connect disconnect;
        /// <summary>
        /// 連結する時に切断する連結番号を取得または設定します。
        /// </summary>
        public Connect Disconnect
        {
            get { return this.disconnect; }
            set { this.disconnect = value; }
        }
    }
}
