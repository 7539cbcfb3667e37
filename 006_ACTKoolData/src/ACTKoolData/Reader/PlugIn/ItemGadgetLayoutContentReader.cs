/*
 * Reads an item gadget layout into a new instance through the gadget and layout readers, then
 * attaches the item data named by its object name, taken from the plug-in content manager's menu
 * data.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using ACTKoolData.Menu;
using ACTKoolData.PlugIn;

namespace ACTKoolData.Reader.PlugIn
{
	/// <summary>
	/// アイテムガジェットレイアウトのコンテントリーダー
	/// </summary>
	public class ItemGadgetLayoutContentReader : GadgetLayoutContentReader<ItemGadgetLayoutData>
	{
		protected override ItemGadgetLayoutData Read(ContentReader input, ItemGadgetLayoutData existingInstance)
		{
			MenuData menuData = (input.ContentManager as PlugInContentManager).ProjectData.MenuData;
			ItemGadgetLayoutData instance = base.Read(input, new ItemGadgetLayoutData());
			instance.ItemData = menuData.GetItemData(instance.ObjectName);
			return instance;
		}
	}
}
