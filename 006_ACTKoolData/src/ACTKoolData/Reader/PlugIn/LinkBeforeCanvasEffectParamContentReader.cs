/*
 * Reads the before-transition effect parameters of a canvas link: the shared fields first, then a
 * switch to check, resolved by name, and a button.
 */
using Microsoft.Xna.Framework.Content;

using ACTKoolData.PlugIn;

namespace ACTKoolData.Reader.PlugIn
{
	/// <summary>
	/// Linkのシーン遷移時（前）のパラメータをPlugInからPlugInData.LinkBeforeCanvasEffectParamクラスを作成するリーダークラス
	/// </summary>
	public class LinkBeforeCanvasEffectParamContentReader : LinkCanvasEffectParamContentReader<LinkBeforeCanvasEffectParam>
	{
		#region メソッド
		/// <summary>
		/// Linkのシーン遷移時（前）のパラメータの読み込みを行う
		/// </summary>
		/// <param name="input">Microsoft.Xna.Framework.Content.ContentReaderクラス</param>
		/// <param name="existingInstance">Linkのシーン遷移時（前）のパラメータへの参照</param>
		/// <returns>Linkのシーン遷移時（前）のパラメータ</returns>
		protected override LinkBeforeCanvasEffectParam Read(ContentReader input, LinkBeforeCanvasEffectParam existingInstance)
		{
			// Switch items come from the project's material data, reached through the content
			// manager, so that manager must be a ProjectContentManager.
			ACTKoolData.Material.MaterialData	materialData = (input.ContentManager as ProjectContentManager).ProjectData.MaterialData;

			// The base reader fills a fresh instance with the shared fields first, so the fields
			// read below follow them in the stream.
			LinkBeforeCanvasEffectParam	effectParam = base.Read(input, new LinkBeforeCanvasEffectParam());

			effectParam.CheckSwitchName = input.ReadString();

			// The switch name is resolved at once into the matching switch item.
			effectParam.CheckSwitchItem	= materialData.GetSwitchItem(effectParam.CheckSwitchName);

			effectParam.CheckButton	= input.ReadObject<ButtonType>();

			return effectParam;
		}
		#endregion
	}
}
