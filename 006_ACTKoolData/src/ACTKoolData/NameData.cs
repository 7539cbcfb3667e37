using Microsoft.Xna.Framework.Content;

namespace ACTKoolData
{
	/// <summary>
	/// 名称フォーマットデータクラス
	/// </summary>
	public class NameData
	{
		/// <summary>名前</summary>
		private string name;
		/// <summary>名前の取得</summary>
		[ContentSerializerIgnore]
		public string Name
		{
			get { return this.name; }
			private set { this.name = value; }
		}
		/// <summary>
		/// 名前の作成
		/// </summary>
		/// <param name="name">名前</param>
		public virtual void InitializeName(string name)
		{
			// Name has a private setter and is skipped by the content serializer, so this is the
			// only way to set it.
			this.Name = name;
		}

		/// <summary>
		/// 文字列表現の取得
		/// </summary>
		/// <returns>文字列表現</returns>
		public override string ToString()
		{
			// Returns null until InitializeName runs.
			return this.Name;
		}
	}
}
