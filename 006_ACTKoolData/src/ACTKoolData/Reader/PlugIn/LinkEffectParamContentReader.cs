/*
 * Non-generic reader for plain link effect parameters. It hands a new LinkEffectParam to the
 * generic reader, which fills and returns it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using ACTKoolData.Material;
using ACTKoolData.PlugIn;

namespace ACTKoolData.Reader.PlugIn
{
	/// <summary>
	/// リンクエフェクトパラメータのコンテントリーダー
	/// </summary>
	public class LinkEffectParamContentReader : LinkEffectParamContentReader<LinkEffectParam>
	{
		protected override LinkEffectParam Read(ContentReader input, LinkEffectParam existingInstance)
		{
			return base.Read(input, new LinkEffectParam());
		}
	}
}
