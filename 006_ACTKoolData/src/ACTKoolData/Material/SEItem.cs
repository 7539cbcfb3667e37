/*
 * Describes a sound effect as an AudioItem with an SE type, a rumble duration and a rumble power.
 * All three are optional in content, so missing entries keep their defaults. The parameterless
 * constructor is private, so outside code must supply an SEType.
 */
namespace ACTKoolData.Material
{
    public class SEItem : AudioItem
    {
        //新規作成を許さない
        private SEItem()
        {

        }

        //SE種類情報
        [Microsoft.Xna.Framework.Content.ContentSerializer(Optional = true)]
        public SEType SEType
        {
            get { return seType; }
            set { seType = value; }
        }
        private SEType seType;

        //バイブレーションの継続時間
        [Microsoft.Xna.Framework.Content.ContentSerializer(Optional = true)]
        public float RumbleTime
        {
            get { return rumbleTime; }
            set { rumbleTime = value; }
        }
        private float rumbleTime;

        //バイブレーションパワー
        [Microsoft.Xna.Framework.Content.ContentSerializer(Optional = true)]
        public float RumblePower
        {
            get { return rumblePower; }
            set { rumblePower = value; }
        }
        private float rumblePower;

        public SEItem(SEType type)
        {
            this.SEType = type;
        }
    }
}
