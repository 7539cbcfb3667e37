/*
 * Rebuilds a GadgetLayoutData from compiled content. The fields LayoutData shares are read first
 * through Util.ReadLayoutData, then the draw colour, course name and course point name, in the
 * fixed order the stream holds them.
 */
using Microsoft.Xna.Framework.Content;

namespace ACTKoolData.Reader.PlugIn
{
    using PlugIn = ACTKoolData.PlugIn;

    /// <summary>
    /// 単純な移動物体以外のギミックレイアウト情報のコンテンツリーダー(読み込み部)
    /// </summary>
    public partial class GadgetLayoutContentReader
    {
        /// <summary>
        /// existingInstance is ignored and a new object is returned every time. Reordering these
        /// reads would misread every field after the change.
        /// </summary>
        protected override PlugIn.GadgetLayoutData Read(ContentReader input, PlugIn.GadgetLayoutData existingInstance)
        {
            PlugIn.GadgetLayoutData result = new PlugIn.GadgetLayoutData();
            Util.ReadLayoutData(input, result);
            result.Color = input.ReadColor();
            result.CourseName = input.ReadString();
            result.CoursePointName = input.ReadString();
            return result;
        }
    }
}
