using Microsoft.Xna.Framework;

namespace ACTKoolData.Menu
{
    /// <summary>
    /// アイテムパラメータデータを保持する。
    /// </summary>
    public class ItemParamData
    {
        /// <summary>
        /// ステータスパラメータ種別
        /// </summary>
        public StatusParamType StatusParamType
        {
            get;
            set;
        }

        /// <summary>
        /// 単位を数値と同じにする
        /// </summary>
        public bool NumberUnit
        {
            get;
            set;
        }

        /// <summary>
        /// 変化数値
        /// </summary>
        public float Param
        {
            // Stored as a float so fractional changes are kept; no member here is Optional, so
            // each must appear in the content XML.
            get;
            set;
        }
    }
}
