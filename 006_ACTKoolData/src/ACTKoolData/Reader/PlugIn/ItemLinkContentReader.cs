/*
 * Reads one item link, resolving its gadget name to the AnimeGadgetData of the plug-in being
 * loaded.
 */
using Microsoft.Xna.Framework.Content;

using ACTKoolData.PlugIn;

namespace ACTKoolData.Reader.PlugIn
{
	/// <summary>
	/// ItemLinkクラスのリーダークラス
	/// </summary>
	public class ItemLinkContentReader : Microsoft.Xna.Framework.Content.ContentTypeReader<ItemLinkData>
	{
		#region メソッド
		/// <summary>
		/// Linkの内容の読み込みを行う
		/// </summary>
		/// <param name="input">Microsoft.Xna.Framework.Content.ContentReaderクラス</param>
		/// <param name="existingInstance">ItemLinkクラスへの参照</param>
		/// <returns>ItemLinkData変数</returns>
		protected override ItemLinkData Read(ContentReader input, ItemLinkData existingInstance)
		{
			// PlugInContentReader assigns PlugInData to the content manager and reads the gadget
			// dictionary before it reads item links, so the lookup here can already find gadgets.
			PlugInData		plugInData	= (input.ContentManager as PlugInContentManager).PlugInData;

			ItemLinkData	itemLinkData = new ItemLinkData();

			itemLinkData.AnimeGadgetName	= input.ReadString();
			itemLinkData.AnimeGadgetData	= plugInData.GetAnimeGadgetData(itemLinkData.AnimeGadgetName);

			// The connect index is stored in a single byte.
			itemLinkData.ConnectIndex		= input.ReadByte();

			itemLinkData.Disconnect			= input.ReadObject<Connect>();

			return itemLinkData;
		}
		#endregion
	}
}
