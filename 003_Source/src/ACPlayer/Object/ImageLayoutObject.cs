/*
 * Draws an image part and, while the engine has a player gadget, the player on top of it. Update
 * recomputes the player's position each frame through the image data, from the gadget location,
 * the plug-in tile size and the canvas tile size. Draw renders the base image first, then the
 * player with ProjectData.ObjectDrawParam instead of the drawParam passed in.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ACTKoolData;
using ACTKoolData.Menu;

namespace ACPlayer.Object
{
    public class ImageLayoutObject : PartsLayoutObject
    {
        private bool drawPlayer = false;
        private Vector2 playerLocation;

        public ImageLayoutObject(ImageLayoutData srcData)
            : base(srcData)
        {

        }

        public override void Update(ACPlayerEngine acPlayerEngine, TimeSpan elapsedGameTime)
        {
            base.Update(acPlayerEngine, elapsedGameTime);

            // Cleared in frames with no player gadget, so Draw then skips the player.
            drawPlayer = (null != acPlayerEngine.PlayerGadgetLayoutObject);
            if (drawPlayer)
            {
                playerLocation = (SrcData as ImageLayoutData).CalcDrawPlayerLocation(
                    acPlayerEngine.PlayerGadgetLayoutObject.Location,
                    new Vector2(acPlayerEngine.CurrentPlugInData.TileWidth, acPlayerEngine.CurrentPlugInData.TileHeight),
                    acPlayerEngine.CurrentPlugInCanvas.TileSize);
            }
        }

        public override void Draw(SpriteBatch sb, DrawParam drawParam)
        {
            base.Draw(sb, drawParam);

            if (drawPlayer)
                (SrcData as ImageLayoutData).DrawPlayer(sb, playerLocation, ProjectData.ObjectDrawParam);
        }
    }
}
