/*
 * Reads the canvas variant of a link effect: the base link effect fields first, then a player
 * action program name and two optional memory-value changes. The generic reader fills an instance
 * supplied by a subclass, and the non-generic reader supplies a new LinkCanvasEffectParam.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using ACTKoolData.Material;
using ACTKoolData.PlugIn;

namespace ACTKoolData.Reader.PlugIn
{
	/// <summary>
	/// リンクキャンバスエフェクトパラメータのコンテントリーダーの改良クラス
	/// </summary>
	/// <typeparam name="T">リンクキャンバスエフェクトパラメータのクラスタイプ</typeparam>
	public class LinkCanvasEffectParamContentReader<T> : LinkEffectParamContentReader<T>
	{
		protected override T Read(ContentReader input, T existingInstance)
		{
			// Outside a PlugInContentManager the plug-in data stays null. The action program name
			// is still read so the stream stays aligned, but it is left unresolved.
			PlugInContentManager plugInContentManager = input.ContentManager as PlugInContentManager;
			PlugInData plugInData = (plugInContentManager == null) ? null : plugInContentManager.PlugInData;
			MaterialData materialData = (input.ContentManager as ProjectContentManager).ProjectData.MaterialData;
			LinkCanvasEffectParam effectParam = base.Read(input, existingInstance) as LinkCanvasEffectParam;
			// 数値変更プレイヤーガジェットアクションリソースデータ
			effectParam.ChangePlayerActionProgramName = input.ReadString();
			if (plugInData != null)
				effectParam.ChangePlayerActionProgramData = plugInData.PlayerGadgetData.GetActionProgramData(effectParam.ChangePlayerActionProgramName);
			// 数値変更メモリアイテム
			effectParam.ChangeMemoryName1 = input.ReadString();
			effectParam.ChangeMemoryItem1 = materialData.GetMemoryItem(effectParam.ChangeMemoryName1);
			// A float value is stored only when a memory name is present. An empty name means no
			// value follows, and the second memory change uses the same rule.
			if (effectParam.ChangeMemoryName1 != string.Empty)
				effectParam.ChangeMemoryValue1 = input.ReadSingle();
			// 数値変更メモリアイテム
			effectParam.ChangeMemoryName2 = input.ReadString();
			effectParam.ChangeMemoryItem2 = materialData.GetMemoryItem(effectParam.ChangeMemoryName2);
			if (effectParam.ChangeMemoryName2 != string.Empty)
				effectParam.ChangeMemoryValue2 = input.ReadSingle();
			return existingInstance;
		}
	}

	/// <summary>
	/// リンクキャンバスエフェクトパラメータのコンテントリーダー
	/// </summary>
	public class LinkCanvasEffectParamContentReader : LinkCanvasEffectParamContentReader<LinkCanvasEffectParam>
	{
		protected override LinkCanvasEffectParam Read(ContentReader input, LinkCanvasEffectParam existingInstance)
		{
			return base.Read(input, new LinkCanvasEffectParam());
		}
	}
}
