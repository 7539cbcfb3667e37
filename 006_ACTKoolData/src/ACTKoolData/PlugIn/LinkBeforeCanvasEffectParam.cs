/*
 * Adds an optional switch name and an optional button to canvas link effect parameters; the
 * SwitchItem is not serialized. The constructor sets CheckSwitchName to empty, so an omitted
 * element gives "" rather than null.
 */
namespace ACTKoolData.PlugIn
{
	public class LinkBeforeCanvasEffectParam : LinkCanvasEffectParam
	{
		private string _checkSwitchName;
		private Material.SwitchItem _checkSwitchItem;
		private ButtonType _checkButton;

		[Microsoft.Xna.Framework.Content.ContentSerializerAttribute( Optional = true )]
		public string CheckSwitchName { get => _checkSwitchName; set => _checkSwitchName = value; }

		[Microsoft.Xna.Framework.Content.ContentSerializerIgnoreAttribute]
		public Material.SwitchItem CheckSwitchItem { get => _checkSwitchItem; set => _checkSwitchItem = value; }

		[Microsoft.Xna.Framework.Content.ContentSerializerAttribute( Optional = true )]
		public ButtonType CheckButton { get => _checkButton; set => _checkButton = value; }

		//コンストラクタ
		public LinkBeforeCanvasEffectParam() => CheckSwitchName = string.Empty;
	}
}
