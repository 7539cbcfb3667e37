/*
 * Extends a gadget layout with Range, a movement rectangle that is serialized, and
 * WatchGadgetLayoutData, a reference excluded from serialization, so it stays null after loading
 * until code assigns it.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using ACTKoolData.PlugIn;

namespace ACTKoolData.PlugIn
{
    /// <summary>
    /// カメラギャッジレイアウトデータ
    /// </summary>
    public class CameraGadgetLayoutData : GadgetLayoutData
    {
        #region プロパティ

        /// <summary>
        /// 監視ギャッジレイアウトデータ
        /// </summary>
        [ContentSerializerIgnore]
        public GadgetLayoutData WatchGadgetLayoutData
        {
            get;
            set;
        }

        /// <summary>
        /// 移動範囲
        /// </summary>
        public Rectangle Range
        {
            get;
            set;
        }

        #endregion
    }
}
