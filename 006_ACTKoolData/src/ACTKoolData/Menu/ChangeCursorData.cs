using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace ACTKoolData.Menu
{
	/// <summary>
	/// カーソルの変化を表すデータクラス
	/// </summary>
	public class ChangeCursorData
	{
		/// <summary>
		/// 変化速度の種類
		/// </summary>
		private ChangeSpeedType		changeType;
		/// <summary>
		/// 変化にかかる時間
		/// </summary>
		private float				time;
		/// <summary>
		/// 変化先のページ
		/// </summary>
		private Point				page;

		/// <summary>
		/// 変化速度の種類
		/// </summary>
		public ChangeSpeedType ChangeType
		{
			get { return this.changeType; }
			set { this.changeType = value; }
		}
		/// <summary>
		/// 変化にかかる時間
		/// </summary>
		public float Time
		{
			// Stored as given; nothing here rejects a zero or negative time.
			get { return this.time; }
			set { this.time = value; }
		}
		/// <summary>
		/// 変化先のページ
		/// </summary>
		public Point Page
		{
			// Page is a two-coordinate Point, and no bounds check is made on it here.
			get { return this.page; }
			set { this.page = value; }
		}
	}
}
