/*
 * Reads a ConnectData as an offset vector followed by a Back flag. This order must match the
 * writer's output, and existingInstance is ignored.
 */
using ACTKoolData.Animation;
using Microsoft.Xna.Framework.Content;

namespace ACTKoolData.Reader.Animation
{
    public class ConnectContentReader : ContentTypeReader<ConnectData>
    {
        protected override ConnectData Read(ContentReader input, ConnectData existingInstance)
        {
            ConnectData connect = new ConnectData();
            connect.OffsetPercent = input.ReadVector2();
            connect.Back = input.ReadBoolean();
            return connect;
        }
    }
}
