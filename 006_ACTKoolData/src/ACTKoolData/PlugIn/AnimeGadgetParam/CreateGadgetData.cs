using Microsoft.Xna.Framework.Content;

namespace ACTKoolData.PlugIn.AnimeGadgetParam
{
	/// <summary>
	/// ガジェットの生成を表すデータクラス
	/// </summary>
	public class CreateGadgetData : CreateData
	{
		/// <summary>
		/// 生成するガジェットの参照
		/// </summary>
		private AnimeGadgetData	gadgetData;

		/// <summary>
		/// 生成するガジェットの参照
		/// </summary>
		[ContentSerializerIgnore]
		public AnimeGadgetData GadgetData
		{
			// Ignored by the content serializer; filled in after load from CreateName.
			get { return this.gadgetData; }
			set { this.gadgetData = value; }
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="createData">元となるCreateData変数</param>
		public CreateGadgetData(CreateData createData)
		{
			// Only the name and percent are copied; GadgetData stays null until the reader
			// resolves it.
			this.CreateName	= createData.CreateName;
			this.Percent	= createData.Percent;
		}
	}
}
