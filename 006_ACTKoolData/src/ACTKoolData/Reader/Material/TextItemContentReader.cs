using Microsoft.Xna.Framework.Content;
using ACTKoolData.Material;

namespace ACTKoolData.Reader.Material
{
    public class TextItemContentReader : ContentTypeReader<TextItem>
    {
        /// <summary>
        /// Always builds a new TextItem and ignores existingInstance. It reads two 32-bit integers,
        /// column spacing then line spacing, in the order they were written.
        /// </summary>
        protected override TextItem Read(ContentReader input, TextItem existingInstance)
        {
            TextItem ret = new TextItem();
            ret.ColumnSpace = input.ReadInt32();
            ret.LineSpace = input.ReadInt32();
            return ret;
        }
    }
}
