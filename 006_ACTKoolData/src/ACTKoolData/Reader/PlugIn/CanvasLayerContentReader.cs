/*
 * Reads one canvas layer in a fixed order: change speed, then a map from layout position to tile
 * position, then gadget layouts by name, then camera gadget layouts by name. It then links each
 * camera gadget to the gadget layout it watches.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using System.Collections.Generic;

namespace ACTKoolData.Reader.PlugIn
{
    using PlugIn = ACTKoolData.PlugIn;

    /// <summary>
    /// キャンバス情報の読み込み
    /// </summary>
    public class CanvasLayerContentReader : ContentTypeReader<PlugIn.CanvasLayerData>
    {
        protected override PlugIn.CanvasLayerData Read(ContentReader input, PlugIn.CanvasLayerData existingInstance)
        {
            //結果返却用
            PlugIn.CanvasLayerData result = new PlugIn.CanvasLayerData();

            //キャンバスレイヤー変化速度
            result.Speed = input.ReadSingle();

            //座標位置とタイルの位置記録
            result.LayoutTilePosDic = input.ReadObject<Dictionary<Point, Point>>();

            //ギミック情報
            result.GadgetLayoutDataDic = input.ReadObject<Dictionary<string, PlugIn.GadgetLayoutData>>();

            //カメラギミック情報を読み込む
            result.CameraGadgetLayoutDataDic = input.ReadObject<Dictionary<string, PlugIn.CameraGadgetLayoutData>>();
            //注視するギミックレイアウト情報を設定する
            var enumerator = result.CameraGadgetLayoutDataDic.GetEnumerator();
            // Linking has to come after the gadget dictionary is read, because each camera looks
            // up its watched gadget by its own ObjectName through GetGadgetLayoutData. Whatever
            // that lookup returns is stored as is.
            while (enumerator.MoveNext())
                enumerator.Current.Value.WatchGadgetLayoutData = result.GetGadgetLayoutData(enumerator.Current.Value.ObjectName);
            return result;
        }
    }
}
