/*
 * Reads the shared gadget layout fields first. It then looks up the anime gadget by ObjectName in
 * the plug-in data of the loading content manager and reads the action program name. The program
 * is resolved from that gadget, falling back to the gadget's CreateParam program when the name
 * does not match.
 */
using Microsoft.Xna.Framework.Content;
using ACTKoolData.PlugIn;

namespace ACTKoolData.Reader.PlugIn
{
    public class AnimeGadgetLayoutContentReader :
        GadgetLayoutContentReader<AnimeGadgetLayoutData>
    {
        protected override AnimeGadgetLayoutData Read(ContentReader input, AnimeGadgetLayoutData existingInstance)
        {
            // The content manager must be a PlugInContentManager; any other type makes the cast
            // null and this line throws.
            PlugInData plugInData = ((input.ContentManager as PlugInContentManager).PlugInData);

            AnimeGadgetLayoutData ret = base.Read(input, new AnimeGadgetLayoutData());

            ret.AnimeGadgetData = plugInData.GetAnimeGadgetData(ret.ObjectName);

            // The name is read even when no gadget was found, which keeps the stream position
            // aligned for whatever follows.
            ret.ActionProgramName = input.ReadString();
            if (null != ret.AnimeGadgetData){
                ret.ActionProgramData = ret.AnimeGadgetData.GetActionProgramData(ret.ActionProgramName);
                if (null == ret.ActionProgramData)
                    ret.ActionProgramData = ret.AnimeGadgetData.CreateParam.ActionProgramData;
            }

            return ret;
        }
    }
}
