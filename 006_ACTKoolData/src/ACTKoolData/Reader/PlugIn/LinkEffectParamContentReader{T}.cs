/*
 * Reads the fields shared by all link effect parameters into an instance supplied by a subclass.
 * The wipe and BGM effect types come first, then the BGM, sound effect and speaker names, each
 * resolved to its material item right after it is read. The content manager must be a
 * ProjectContentManager.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using ACTKoolData.Material;
using ACTKoolData.PlugIn;

namespace ACTKoolData.Reader.PlugIn
{
	/// <summary>
	/// リンクエフェクトパラメータのコンテントリーダーの改良クラス
	/// </summary>
	/// <typeparam name="T">リンクエフェクトパラメータのクラスタイプ</typeparam>
	public class LinkEffectParamContentReader<T> : ContentTypeReader<T>
	{
		protected override T Read(ContentReader input, T existingInstance)
		{
			MaterialData materialData = (input.ContentManager as ProjectContentManager).ProjectData.MaterialData;
			LinkEffectParam effectParam = existingInstance as LinkEffectParam;
			effectParam.WipeEffect = input.ReadObject<WipeEffectType>();
			effectParam.BGMEffect = input.ReadObject<BGMEffectType>();
			effectParam.ChangeBGMName = input.ReadString();
			effectParam.ChangeBGMItem = materialData.GetBGMItem(effectParam.ChangeBGMName);
			effectParam.PlaySEName = input.ReadString();
			effectParam.PlaySEItem = materialData.GetSEItem(effectParam.PlaySEName);
			effectParam.ChangeSpeakerName = input.ReadString();
			effectParam.ChangeSpeakerItem = materialData.GetSpeakerItem(effectParam.ChangeSpeakerName);
			return existingInstance;
		}
	}
}
