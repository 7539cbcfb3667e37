/*
 * Position data for a link: a layer number from 0 to 255, since it is a byte, plus a location and
 * a size as 2D vectors.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using ACTKoolData.Material;

namespace ACTKoolData.PlugIn
{
    public class LinkLocationParam
    {
        private byte layer;
        private Vector2 location;
        private Vector2 size;

        public byte Layer { get { return layer; } set { layer = value; } }
        public Vector2 Location { get { return location; } set { location = value; } }
        public Vector2 Size { get { return size; } set { size = value; } }
    }
}
