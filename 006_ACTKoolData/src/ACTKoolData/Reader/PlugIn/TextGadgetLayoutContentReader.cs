/*
 * Reads the shared gadget layout fields, then looks up the TextItem by ObjectName in the project's
 * material data. After that it reads a font name, loading the font when the name is not empty,
 * followed by the size and the color. The content manager must be a PlugInContentManager.
 */
using Microsoft.Xna.Framework.Content;
using ACTKoolData.PlugIn;
using ACTKoolData.Material;

namespace ACTKoolData.Reader.PlugIn
{
    public class TextGadgetLayoutContentReader :
        GadgetLayoutContentReader<TextGadgetLayoutData>
    {
        protected override TextGadgetLayoutData Read(ContentReader input, TextGadgetLayoutData existingInstance)
        {
            MaterialData materialData = (
               input.ContentManager as PlugInContentManager).ProjectData.MaterialData;

            TextGadgetLayoutData ret =
                base.Read(input, new TextGadgetLayoutData());

            ret.TextItem = Util.GetData<TextItem>(
                materialData.TextItemDic, ret.ObjectName);
            ret.FontName = input.ReadString();
            // An empty font name loads nothing and leaves FontItem unset, but the name is still
            // consumed so the size and color reads stay aligned.
            if (ret.FontName != string.Empty) ret.FontItem = Util.LoadFont(
                input.ContentManager, ret.FontName);
            ret.Size = input.ReadVector2();
            ret.Color = input.ReadColor();

            return ret;
        }
    }
}
