namespace ACTKoolData.PlugIn
{
	using ACTKoolData.Animation;
	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Content;
	using Microsoft.Xna.Framework.Graphics;

	/// <summary>
	/// アイテムのガジェットのレイアウトデータです。
	/// </summary>
	public class ItemGadgetLayoutData : GadgetLayoutData
	{
		#region 公開プロパティ

		/// <summary>
		/// アイテムデータを取得または設定します。
		/// </summary>
		[ContentSerializerIgnore]
		public ACTKoolData.Menu.ItemData ItemData { get; set; }

		#endregion
	}
}
