/*
 * Fills the shared link fields (a layer byte, a location vector and a size vector) into an
 * instance that the caller supplies; the concrete reader supplies a fresh LinkLocationParam.
 */
using ACTKoolData.PlugIn;
using Microsoft.Xna.Framework.Content;

namespace ACTKoolData.Reader.PlugIn
{
    public abstract class LinkLocationParamContentReader<T> : ContentTypeReader<T>
    {
        protected override T Read(ContentReader input, T existingInstance)
        {
            // The as-cast gives null when no instance is passed or T is not a LinkLocationParam,
            // so callers must pass a created instance.
            LinkLocationParam linkLocationParam = existingInstance as LinkLocationParam;
            linkLocationParam.Layer = input.ReadByte();
            linkLocationParam.Location = input.ReadVector2();
            linkLocationParam.Size = input.ReadVector2();
            return existingInstance;
        }
    }
    public class LinkLocationParamContentReader : LinkLocationParamContentReader<LinkLocationParam>
    {
        protected override LinkLocationParam Read(ContentReader input, LinkLocationParam existingInstance)
        {
            // A new object is created on every read, so any instance offered by the content
            // manager is discarded.
            return base.Read(input, new LinkLocationParam());
        }
    }
}
