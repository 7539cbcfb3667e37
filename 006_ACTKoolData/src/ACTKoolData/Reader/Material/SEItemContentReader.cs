/*
 * Builds an SEItem from compiled content: the SEType object is read first and passed to the
 * constructor, then rumble time and power follow as two floats, so the writer must emit them in
 * this order.
 */
using Microsoft.Xna.Framework.Content;
using ACTKoolData.Material;

namespace ACTKoolData.Reader.Material
{
    /// <summary>
    /// 効果音データ用コンテンツ管理クラス
    /// </summary>
    public class SEItemContentReader : ContentTypeReader<SEItem>
    {
        /// <summary>
        /// 効果音データを読み込む
        /// </summary>
        /// <param name="input">リーダー</param>
        /// <param name="existingInstance">前インスタンス</param>
        protected override SEItem Read(ContentReader input, SEItem existingInstance)
        {
            SEItem seItem = new SEItem(input.ReadObject<SEType>());
            seItem.RumbleTime = input.ReadSingle();
            seItem.RumblePower = input.ReadSingle();

            return seItem;
        }
    }
}
