/*
 * One layer of a canvas. It has a scroll speed, a map from layout cells to tile cells, gadget and
 * camera gadget layouts keyed by name, and the canvas links that start from it. Initialize must
 * run after the owning canvas has its course dictionary. It resolves each gadget's course and
 * course point names into objects, first for the plain gadgets and then for the camera gadgets.
 * After that, the gadget layouts can use their course data directly.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace ACTKoolData.PlugIn
{
    /// <summary>
    /// キャンバスのレイヤーのデータです。
    /// </summary>
    public class CanvasLayerData
    {
        /// <summary>
        /// How fast the layer scrolls, used for parallax between layers.
        /// </summary>
        private float speed;
        /// <summary>
        /// スクロールの速度を取得または設定します。
        /// </summary>
        public float Speed
        {
            get { return this.speed; }
            set { this.speed = value; }
        }

        /// <summary>
        /// Maps each placed position in the layer to the tile cell drawn there. Each position holds
        /// exactly one tile.
        /// </summary>
        private Dictionary<Point, Point> layoutTilePosDic;
        /// <summary>
        /// 配置位置とタイル位置の辞書を取得または設定します。
        /// </summary>
        public Dictionary<Point, Point> LayoutTilePosDic
        {
            get { return this.layoutTilePosDic; }
            set { this.layoutTilePosDic = value; }
        }

        /// <summary>
        /// Keyed by name. GetGadgetLayoutData looks entries up here.
        /// </summary>
        private Dictionary<string, GadgetLayoutData> gadgetLayoutDataDic;
        /// <summary>
        /// ギミックレイアウトデータ辞書を取得または設定します。
        /// </summary>
        public Dictionary<string, GadgetLayoutData> GadgetLayoutDataDic
        {
            get { return this.gadgetLayoutDataDic; }
            set { this.gadgetLayoutDataDic = value; }
        }

        private Dictionary<string, CameraGadgetLayoutData> cameraGadgetLayoutDataDic;
        /// <summary>
        /// カメラギミックレイアウトデータ辞書を取得または設定します。
        /// </summary>
        public Dictionary<string, CameraGadgetLayoutData> CameraGadgetLayoutDataDic
        {
            get { return this.cameraGadgetLayoutDataDic; }
            set { this.cameraGadgetLayoutDataDic = value; }
        }

        /// <summary>
        /// The links from this layer to other canvases.
        /// </summary>
        private CanvasLinkData[] canvasLinkDatas;
        /// <summary>
        /// このレイヤーから出るキャンバスリンクデータを取得または設定します。
        /// </summary>
        public CanvasLinkData[] CanvasLinkDatas
        {
            get { return this.canvasLinkDatas; }
            set { this.canvasLinkDatas = value; }
        }

        /// <summary>
        /// ギミックレイアウトデータを取得します。
        /// </summary>
        /// <param name="key">名前です。</param>
        /// <returns>無い時は null を返します。</returns>
        public GadgetLayoutData GetGadgetLayoutData(string key)
        {
            // Returns null for a missing name instead of throwing.
            return Util.GetData(this.gadgetLayoutDataDic, key);
        }

        /// <summary>
        /// 各ギミックレイアウト(カメラを含む)のコースとコースポイントを、キャンバスのコースから引きます。
        /// </summary>
        /// <param name="canvasData">このレイヤーのキャンバスデータです。</param>
        public void Initialize(CanvasData canvasData)
        {
            // Both this dictionary and the camera one are enumerated, so both must be non-null
            // before Initialize runs.
            foreach (GadgetLayoutData gadgetLayoutData in this.gadgetLayoutDataDic.Values)
            {
                CanvasLayerData.InitializeCourse(canvasData, gadgetLayoutData);
            }
            foreach (CameraGadgetLayoutData cameraGadgetLayoutData in this.cameraGadgetLayoutDataDic.Values)
            {
                // Camera gadget layouts go through the same GadgetLayoutData path as plain
                // gadgets, so they are linked by the same rule.
                CanvasLayerData.InitializeCourse(canvasData, cameraGadgetLayoutData);
            }
        }

        /// <summary>
        /// ギミックレイアウトのコースとコースポイントを名前から引きます。
        /// </summary>
        /// <param name="canvasData">キャンバスデータです。</param>
        /// <param name="gadgetLayoutData">ギミックレイアウトデータです。</param>
        private static void InitializeCourse(CanvasData canvasData, GadgetLayoutData gadgetLayoutData)
        {
            // Looks up the course by name in the canvas; an unknown CourseName gives null.
            CourseGadgetLayoutData courseGadgetLayoutData = Util.GetData(canvasData.CourseGadgetLayoutDataDic, gadgetLayoutData.CourseName);
            gadgetLayoutData.CourseGadgetLayoutData = courseGadgetLayoutData;
            // With no course, the course point is cleared too. Otherwise the point name is looked
            // up inside that course, so the two fields never point at different courses.
            gadgetLayoutData.CoursePointData = courseGadgetLayoutData == null ? null : courseGadgetLayoutData.GetCoursePointData(gadgetLayoutData.CoursePointName);
        }
    }
}
