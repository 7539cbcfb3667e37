/*
 * Holds an audio cue name, which the XNA content serializer skips when reading or writing this
 * item.
 */
namespace ACTKoolData.Material
{
    public class AudioItem
    {
        private string cueName;
        [Microsoft.Xna.Framework.Content.ContentSerializerIgnore]
        public string CueName
        {
            get { return cueName; }
            set { cueName = value; }
        }
    }
}
