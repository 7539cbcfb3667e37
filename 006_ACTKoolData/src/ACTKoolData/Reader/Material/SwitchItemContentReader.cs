/*
 * Reads a switch item by taking the switch type object first and then a boolean, and builds a new
 * SwitchItem from both, ignoring any existing instance.
 */
using ACTKoolData.Material;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace ACTKoolData.Reader.Material
{
	/// <summary>
	/// スイッチアイテムのコンテントリーダー
	/// </summary>
	public class SwitchItemContentReader : ContentTypeReader<SwitchItem>
	{
		protected override SwitchItem Read(ContentReader input, SwitchItem existingInstance)
		{
			SwitchType switchType = input.ReadObject<SwitchType>();
			return new SwitchItem(switchType, input.ReadBoolean());
		}
	}
}
