/*
 * Reads a CollisionData from compiled content. The offset and size vectors follow the Check flag
 * only when it is true, so the writer must omit them when it is false. existingInstance is
 * ignored.
 */
using ACTKoolData.Animation;
using Microsoft.Xna.Framework.Content;
namespace ACTKoolData.Reader.Animation
{
    public class CollisionContentReader : ContentTypeReader<CollisionData>
    {
        protected override CollisionData Read(ContentReader input, CollisionData existingInstance)
        {
            CollisionData collision = new CollisionData();
            collision.Check = input.ReadBoolean();
            if (collision.Check)
            {
                collision.OffsetPercent = input.ReadVector2();
                collision.SizePercent = input.ReadVector2();
            }
            return collision;
        }
    }
}
