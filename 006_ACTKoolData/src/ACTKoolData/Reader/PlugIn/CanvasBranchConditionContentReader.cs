/*
 * After the shared branch condition fields, reads the target plug-in type, canvas and link names
 * and then a BGM-end flag. These are read in exactly this order, which must match how they were
 * written.
 */
using Microsoft.Xna.Framework.Content;
using ACTKoolData.PlugIn;

namespace ACTKoolData.Reader.PlugIn
{
    public class CanvasBranchConditionContentReader :
        BranchConditionContentReader<CanvasBranchConditionData>
    {
        protected override CanvasBranchConditionData Read(ContentReader input,
            CanvasBranchConditionData existingInstance)
        {
            // A fresh instance is passed so the base reader fills its fields into the object
            // returned here.
            CanvasBranchConditionData ret =
                base.Read(input, new CanvasBranchConditionData());

            ret.BranchPlugInTypeName = input.ReadString();
            ret.BranchCanvasName = input.ReadString();
            ret.BranchLinkName = input.ReadString();
            ret.CheckBGMEnd = input.ReadBoolean();

            return ret;
        }
    }
}
