/*
 * Extends link effect parameters with an optional player action program to switch to and two
 * optional memory changes, each made of a name, a value and a memory item. The names and values
 * are serialized. The ActionProgramData and MemoryItem objects are excluded and stay null until
 * they are assigned after loading.
 */
namespace ACTKoolData.PlugIn
{
	public class LinkCanvasEffectParam : LinkEffectParam
	{
		private string _changePlayerActionProgramName;
		private ActionProgramData _changePlayerActionProgramData;
		private string _changeMemoryName1;
		private Material.MemoryItem _changeMemoryItem1;
		private float _changeMemoryValue1;
		private string _changeMemoryName2;
		private Material.MemoryItem _changeMemoryItem2;
		private float _changeMemoryValue2;

		[Microsoft.Xna.Framework.Content.ContentSerializerAttribute( Optional = true )]
		public string ChangePlayerActionProgramName { get => _changePlayerActionProgramName; set => _changePlayerActionProgramName = value; }

		[Microsoft.Xna.Framework.Content.ContentSerializerIgnoreAttribute]
		public ActionProgramData ChangePlayerActionProgramData { get => _changePlayerActionProgramData; set => _changePlayerActionProgramData = value; }

		[Microsoft.Xna.Framework.Content.ContentSerializerAttribute( Optional = true )]
		public string ChangeMemoryName1 { get => _changeMemoryName1; set => _changeMemoryName1 = value; }

		[Microsoft.Xna.Framework.Content.ContentSerializerIgnoreAttribute]
		public Material.MemoryItem ChangeMemoryItem1 { get => _changeMemoryItem1; set => _changeMemoryItem1 = value; }

		[Microsoft.Xna.Framework.Content.ContentSerializerAttribute( Optional = true )]
		public float ChangeMemoryValue1 { get => _changeMemoryValue1; set => _changeMemoryValue1 = value; }

		[Microsoft.Xna.Framework.Content.ContentSerializerAttribute( Optional = true )]
		public string ChangeMemoryName2 { get => _changeMemoryName2; set => _changeMemoryName2 = value; }

		[Microsoft.Xna.Framework.Content.ContentSerializerIgnoreAttribute]
		public Material.MemoryItem ChangeMemoryItem2 { get => _changeMemoryItem2; set => _changeMemoryItem2 = value; }

		[Microsoft.Xna.Framework.Content.ContentSerializerAttribute( Optional = true )]
		public float ChangeMemoryValue2 { get => _changeMemoryValue2; set => _changeMemoryValue2 = value; }

		//コンストラクタ
		public LinkCanvasEffectParam()
		{
			// The chained assignment sets all three names to string.Empty, so content that omits
			// any of them gives an empty name rather than null; the two values default to 0.
			ChangeMemoryName2 = ChangeMemoryName1 = ChangePlayerActionProgramName = string.Empty;
		}
	}
}
