/*
 * Reads an AnimeInfoData from compiled content into a new object, ignoring existingInstance, and
 * takes the fields in the order the writer emitted them.
 */
using Microsoft.Xna.Framework.Content;
using ACTKoolData.Animation;
using ACTKoolData;

namespace ACTKoolData.Reader.Animation
{
    public class AnimeInfoContentReader : ContentTypeReader<AnimeInfoData>
    {
        protected override AnimeInfoData Read(ContentReader input, AnimeInfoData existingInstance)
        {
            AnimeInfoData animeInfoData = new AnimeInfoData();

            animeInfoData.Character = input.ReadBoolean();
            animeInfoData.LoopCount = input.ReadInt32();
            animeInfoData.TurnLoop = input.ReadBoolean();
            animeInfoData.TextureName = input.ReadString();
            animeInfoData.DivideSize = input.ReadObject<Microsoft.Xna.Framework.Point>();

            // An empty texture name means no texture, so Texture stays unset and no load is
            // attempted.
            if (animeInfoData.TextureName != string.Empty)
                animeInfoData.Texture = Util.LoadTexture(input.ContentManager, animeInfoData.TextureName);

            return animeInfoData;
        }
    }
}
