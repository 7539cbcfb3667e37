/*
 * Binds the generic base reader to LinkCanvasEffectParam.
 */
namespace ACTKoolData.Reader.PlugIn
{
	/// <summary>
	/// LinkCanvasEffectParamの読み込みクラスです。
	/// </summary>
	public class LinkCanvasEffectParamContentReader : LinkCanvasEffectParamContentReader<ACTKoolData.PlugIn.LinkCanvasEffectParam>
	{
		protected override ACTKoolData.PlugIn.LinkCanvasEffectParam Read(Microsoft.Xna.Framework.Content.ContentReader input, ACTKoolData.PlugIn.LinkCanvasEffectParam existingInstance)
		{
			// Ignores existingInstance and always hands the base reader a new instance to fill.
			return base.Read(input, new ACTKoolData.PlugIn.LinkCanvasEffectParam());
		}
	}
}
