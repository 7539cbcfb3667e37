using Microsoft.Xna.Framework.Content;

namespace ACTKoolData.PlugIn.AnimeGadgetParam
{
	/// <summary>
	/// ガジェットの破壊時のパラメータクラス
	/// </summary>
	public class DestroyParam
	{
		#region 変数
		/// <summary>
		/// 爆発ガジェットの名前
		/// </summary>
		private string			explosionGadgetName;
		/// <summary>
		/// 爆発ガジェットの参照
		/// </summary>
		private AnimeGadgetData	explosionGadgetData;
		/// <summary>
		/// ボムかどうか
		/// </summary>
		private bool			bomb;
		/// <summary>
		/// スコア
		/// </summary>
		private uint			score;
		/// <summary>
		/// 復活するか
		/// </summary>
		private bool			revive;
		/// <summary>
		/// 生成するガジェットのデータ
		/// </summary>
		private CreateData[]	createGadgetDatas;
		/// <summary>
		/// 生成するアイテムのデータ
		/// </summary>
		private CreateData[]	createItemDatas;
		/// <summary>
		/// 全破壊を行うか
		/// </summary>
		private bool			totalDestruction;
		#endregion

		#region プロパティ
		/// <summary>
		/// 爆発ガジェットの名前
		/// </summary>
		public string ExplosionGadgetName
		{
			get { return this.explosionGadgetName; }
			set { this.explosionGadgetName = value; }
		}
		/// <summary>
		/// 爆発ガジェットの参照
		/// </summary>
		[ContentSerializerIgnore]
		public AnimeGadgetData ExplosionGadgetData
		{
			// Not serialized; the plug-in reader sets it by looking up ExplosionGadgetName.
			get { return this.explosionGadgetData; }
			set { this.explosionGadgetData = value; }
		}
		/// <summary>
		/// ボムかどうか
		/// </summary>
		public bool Bomb
		{
			get { return this.bomb; }
			set { this.bomb = value; }
		}
		/// <summary>
		/// スコア
		/// </summary>
		public uint Score
		{
			get { return this.score; }
			set { this.score = value; }
		}
		/// <summary>
		/// 復活するか
		/// </summary>
		public bool Revive
		{
			get { return this.revive; }
			set { this.revive = value; }
		}
		/// <summary>
		/// ガジェットを生成するか
		/// </summary>
		public bool CreateGadget
		{
			// True whenever the array exists, even when it is empty; omitted optional content
			// leaves it null, giving false.
			get { return this.CreateGadgetDatas != null; }
		}
		/// <summary>
		/// 生成するガジェットのデータ
		/// </summary>
		[ContentSerializer(Optional = true)]
		public CreateData[] CreateGadgetDatas
		{
			// The plug-in reader casts every element to CreateGadgetData, so a plain CreateData
			// element raises InvalidCastException there.
			get { return this.createGadgetDatas; }
			set { this.createGadgetDatas = value; }
		}
		/// <summary>
		/// アイテムを生成するか
		/// </summary>
		public bool CreateItem
		{
			// Same rule as CreateGadget: null means false, an empty array still means true.
			get { return this.CreateItemDatas != null; }
		}
		/// <summary>
		/// 生成するアイテムのデータ
		/// </summary>
		[ContentSerializer(Optional = true)]
		public CreateData[] CreateItemDatas
		{
			// The plug-in reader casts every element to CreateItemData, so elements must be that
			// subclass.
			get { return this.createItemDatas; }
			set { this.createItemDatas = value; }
		}
		/// <summary>
		/// 全破壊を行うか
		/// </summary>
		[ContentSerializer(Optional = true)]
		public bool TotalDestruction
		{
			// Optional in content; stays false when omitted.
			get { return this.totalDestruction; }
			set { this.totalDestruction = value; }
		}
		#endregion
	}
}
