/*
 * Rebuilds a MemoryItem from compiled content by reading its memory type and then its initial
 * float value, in that order. It always constructs a new instance and ignores any existing one.
 */
using Microsoft.Xna.Framework.Content;

namespace ACTKoolData.Reader.Material
{
    using Material = ACTKoolData.Material;

    /// <summary>
    /// 記録の読み込み
    /// </summary>
    public class MemoryItemContentReader : ContentTypeReader<Material.MemoryItem>
    {
        protected override Material.MemoryItem Read(ContentReader input, Material.MemoryItem existingInstance)
        {
            Material.MemoryType type = input.ReadObject<Material.MemoryType>();
            float initValue = input.ReadSingle();
            return new Material.MemoryItem(type, initValue);
        }
    }
}
