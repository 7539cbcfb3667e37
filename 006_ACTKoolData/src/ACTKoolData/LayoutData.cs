/*
 * Base record for a placed layout element: an optional object name, a visibility flag and a screen
 * location, all read through the XNA content serializer.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace ACTKoolData
{
    public class LayoutData
    {
        private string objectName;
        private bool show;
        private Vector2 location;
        [ContentSerializer(Optional=true)]
        public string ObjectName
        {
            get { return this.objectName; }
            set { this.objectName = value; }
        }
        [ContentSerializer(Optional=true)]
        public bool Show
        {
            get { return this.show; }
            set { this.show = value; }
        }
        public Vector2 Location
        {
            get { return this.location; }
            set { this.location = value; }
        }
        public LayoutData()
        {
            // Show starts true, so content that omits the optional Show element leaves the element
            // visible.
            this.Show = true;
        }
    }
}
