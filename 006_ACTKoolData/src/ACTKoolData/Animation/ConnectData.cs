using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace ACTKoolData.Animation
{
	/// <summary>
	/// 座標のコネクトを表すデータクラス
	/// </summary>
	public class ConnectData
	{
		/// <summary>
		/// そのパーツのサイズからの比で表したオフセット
		/// </summary>
		private Vector2	offsetPercent;
		/// <summary>
		/// 子に背を向けて描画するか
		/// </summary>
		private bool	back;

		/// <summary>
		/// そのパーツのサイズからの比で表したオフセット
		/// </summary>
		public Vector2 OffsetPercent
		{
			// The offset is a ratio of the part's size, not pixels; no range is enforced on it
			// here.
			get { return this.offsetPercent; }
			set { this.offsetPercent = value; }
		}
		/// <summary>
		/// 子に背を向けて描画するか
		/// </summary>
		[ContentSerializer(Optional = true)]
		public bool Back
		{
			// Marked optional for the content serializer, so content that omits it leaves this
			// false.
			get { return this.back; }
			set { this.back = value; }
		}
	}
}
