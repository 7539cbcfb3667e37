using Microsoft.Xna.Framework.Content;

namespace ACTKoolData.PlugIn.AnimeGadgetParam
{
	/// <summary>
	/// アイテムの生成を表すデータクラス
	/// </summary>
	public class CreateItemData : CreateData
	{
		/// <summary>
		/// 生成するアイテムの参照
		/// </summary>
		private ACTKoolData.Menu.ItemData	itemData;

		/// <summary>
		/// 生成するアイテムの参照
		/// </summary>
		[ContentSerializerIgnore]
		public ACTKoolData.Menu.ItemData ItemData
		{
			// Ignored by the content serializer; filled in after load from CreateName through the
			// menu data.
			get { return this.itemData; }
			set { this.itemData = value; }
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="createData">元となるCreateData変数</param>
		public CreateItemData(CreateData createData)
		{
			// Only the name and percent are copied; ItemData stays null until the reader resolves
			// it.
			this.CreateName	= createData.CreateName;
			this.Percent	= createData.Percent;
		}
	}
}
