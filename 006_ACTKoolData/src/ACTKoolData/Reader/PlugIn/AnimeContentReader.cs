/*
 * Loads an anime's action dictionary from content into a new AnimeData, then calls Initialize,
 * which runs only after the dictionary has been assigned.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using ACTKoolData.PlugIn;

namespace ACTKoolData.Reader.PlugIn
{
    public class AnimeContentReader : ContentTypeReader<AnimeData>
    {
        protected override AnimeData Read(ContentReader input, AnimeData existingInstance)
        {
            AnimeData animeData = new AnimeData();

            animeData.ActionDataDic = input.ReadObject<System.Collections.Generic.Dictionary<string, AnimeActionData>>();

            animeData.Initialize();

            return animeData;
        }
    }
}
