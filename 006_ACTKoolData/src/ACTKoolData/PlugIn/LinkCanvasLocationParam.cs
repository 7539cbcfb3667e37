/*
 * Extends a link location with a target canvas, named in content by CanvasName, and an ExitOnly
 * flag.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using ACTKoolData.Material;

namespace ACTKoolData.PlugIn
{
    public class LinkCanvasLocationParam : LinkLocationParam
    {
        private bool exitOnly;
        private string canvasName;
        private CanvasData canvasData;

        /// <summary>
        /// Optional lets content omit the value, leaving it false.
        /// </summary>
        [ContentSerializer(Optional = true)]
        public bool ExitOnly { get { return exitOnly; } set { exitOnly = value; } }
        public string CanvasName { get { return canvasName; } set { canvasName = value; } }
        /// <summary>
        /// Not serialized; it stays null until something assigns the canvas resolved from
        /// CanvasName.
        /// </summary>
        [ContentSerializerIgnore]
        public CanvasData CanvasData { get { return canvasData; } set { canvasData = value; } }
    }
}
