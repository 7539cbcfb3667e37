/*
 * Reads a canvas link location: after the base link fields come an exit-only flag and a canvas
 * name, which is resolved to CanvasData through the PlugInData of the loading
 * PlugInContentManager.
 */
using Microsoft.Xna.Framework.Content;
using ACTKoolData.PlugIn;

namespace ACTKoolData.Reader.PlugIn
{
    public class LinkCanvasLocationParamContentReader : LinkLocationParamContentReader<LinkCanvasLocationParam>
    {
        protected override LinkCanvasLocationParam Read(ContentReader input, LinkCanvasLocationParam existingInstance)
        {
            // Requires loading through a PlugInContentManager; any other manager gives null here.
            PlugInData plugInData = (input.ContentManager as PlugInContentManager).PlugInData;

            LinkCanvasLocationParam linkCanvasLocationParam = base.Read(input, new LinkCanvasLocationParam());

            linkCanvasLocationParam.ExitOnly = input.ReadBoolean();
            linkCanvasLocationParam.CanvasName = input.ReadString();
            linkCanvasLocationParam.CanvasData = plugInData.GetCanvasData(linkCanvasLocationParam.CanvasName);

            return linkCanvasLocationParam;
        }
    }
}
