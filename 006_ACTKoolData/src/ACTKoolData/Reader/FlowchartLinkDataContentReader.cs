/*
 * Rebuilds a flowchart link from compiled content by reading its location parameter, its effect
 * before and its canvas effect after. The three reads must follow the order in which the data was
 * written. existingInstance is ignored, and a new object is returned each time.
 */
namespace ACTKoolData.Reader
{
    /// <summary>
    /// リンク情報の読み込み処理定義
    /// </summary>
    public class FlowchartLinkDataContentReader : Microsoft.Xna.Framework.Content.ContentTypeReader<FlowchartLinkData>
    {
        /// <summary>
        /// データの読み込み
        /// </summary>
        protected override FlowchartLinkData Read(Microsoft.Xna.Framework.Content.ContentReader input, FlowchartLinkData existingInstance)
        {
            //シートのリンク情報をセットする
            FlowchartLinkData flowchartLinkData = new FlowchartLinkData();
            flowchartLinkData.LocationParam = input.ReadObject<ACTKoolData.PlugIn.LinkLocationParam>();
            flowchartLinkData.BeforeEffectParam = input.ReadObject<ACTKoolData.PlugIn.LinkEffectParam>();
            flowchartLinkData.AfterEffectParam = input.ReadObject<ACTKoolData.PlugIn.LinkCanvasEffectParam>();
            return flowchartLinkData;
        }
    }
}
