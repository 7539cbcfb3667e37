using Microsoft.Xna.Framework.Content;

namespace ACTKoolData.PlugIn.AnimeGadgetParam
{
	/// <summary>
	/// 生成対象の名前と確率を表すデータクラス
	/// </summary>
	public class CreateData
	{
		/// <summary>
		/// 生成対象の名前
		/// </summary>
		private string	createName;
		/// <summary>
		/// 生成する確率
		/// </summary>
		private float	percent;

		/// <summary>
		/// 生成対象の名前
		/// </summary>
		public string CreateName
		{
			// This name is later looked up as a gadget name or a menu item name once plug-in
			// loading finishes.
			get { return this.createName; }
			set { this.createName = value; }
		}
		/// <summary>
		/// 生成する確率
		/// </summary>
		public float Percent
		{
			get { return this.percent; }
			set { this.percent = value; }
		}
	}
}
