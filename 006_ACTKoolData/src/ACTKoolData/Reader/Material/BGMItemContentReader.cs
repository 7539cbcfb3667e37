/*
 * Creates a BGMItem for compiled content without reading anything from the stream and ignores
 * existingInstance, so every loaded BGM item starts with default values.
 */
namespace ACTKoolData.Reader.Material
{
    /// <summary>
    /// 音素材の読み込み処理定義
    /// </summary>
    public class BGMItemContentReader : Microsoft.Xna.Framework.Content.ContentTypeReader<ACTKoolData.Material.BGMItem>
    {
        /// <summary>
        /// データの読み込み
        /// </summary>
        protected override ACTKoolData.Material.BGMItem Read(Microsoft.Xna.Framework.Content.ContentReader input, ACTKoolData.Material.BGMItem existingInstance)
        {
            return new ACTKoolData.Material.BGMItem();
        }
    }
}
