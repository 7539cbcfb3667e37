/*
 * Layout data for a gimmick placed on a canvas layer. It extends the shared LayoutData fields with
 * a draw colour and the names of the course it rides and that course's starting point. The two
 * name properties are public and are filled by the content reader. The two resolved objects have
 * internal setters, so only code inside this assembly can link them; until it does, they stay
 * null.
 */
using Microsoft.Xna.Framework;

namespace ACTKoolData.PlugIn
{
    /// <summary>
    /// キャンバスレイヤーに置くギミックのレイアウトデータです。
    /// </summary>
    public class GadgetLayoutData : LayoutData
    {
        /// <summary>
        /// 描画色です。
        /// </summary>
        public Color Color = Color.White;

        /// <summary>
        /// Null until assigned. Setting the name does not touch CourseGadgetLayoutData; the name
        /// and the resolved object are kept apart.
        /// </summary>
        private string courseName;
        /// <summary>
        /// 乗るコースの名前を取得または設定します。
        /// </summary>
        public string CourseName
        {
            get { return this.courseName; }
            set { this.courseName = value; }
        }

        private string coursePointName;
        /// <summary>
        /// コースの開始ポイントの名前を取得または設定します。
        /// </summary>
        public string CoursePointName
        {
            get { return this.coursePointName; }
            set { this.coursePointName = value; }
        }

        /// <summary>
        /// Only assembly code can assign this, so outside callers can read it but cannot replace
        /// it.
        /// </summary>
        private CourseGadgetLayoutData courseGadgetLayoutData;
        /// <summary>
        /// 乗るコースを取得します。CanvasLayerData.Initialize で決まります。
        /// </summary>
        public CourseGadgetLayoutData CourseGadgetLayoutData
        {
            get { return this.courseGadgetLayoutData; }
            internal set { this.courseGadgetLayoutData = value; }
        }

        private CoursePointData coursePointData;
        /// <summary>
        /// コースの開始ポイントを取得します。CanvasLayerData.Initialize で決まります。
        /// </summary>
        public CoursePointData CoursePointData
        {
            get { return this.coursePointData; }
            internal set { this.coursePointData = value; }
        }
    }
}
