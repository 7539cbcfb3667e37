namespace ACTKoolData.PlugIn
{
	using ACTKoolData.Material;
	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Content;
	using Microsoft.Xna.Framework.Graphics;

	/// <summary>
	/// コースのポイントのデータです。
	/// </summary>
	public class CoursePointData
	{
		#region 公開プロパティ

		/// <summary>
		/// 始点からの時間を取得または設定します。
		/// つまり開始時間です。
		/// </summary>
		[ContentSerializerIgnore]
		public float StartTime { get; set; }

		/// <summary>
		/// 時間を取得または設定します。
		/// </summary>
		public float Time { get; set; }

		/// <summary>
		/// ポイントのオフセットを取得または設定します。
		/// </summary>
		public Vector2 Offset { get; set; }

		/// <summary>
		/// 変更するメモリの値を取得または設定します。
		/// </summary>
		[ContentSerializer(Optional = true)]
		public float ChangeMemoryValue { get; set; }

		#endregion
	}

	/// <summary>
	/// コースのガジェットのレイアウトを表すクラスです。
	/// </summary>
	public class CourseGadgetLayoutData
	{
		#region 公開プロパティ

		/// <summary>
		/// ポイントを取得または設定します。
		/// </summary>
		public Vector2 Location { get; set; }

		/// <summary>
		/// コースの種類を取得または設定します。
		/// </summary>
		public CourseType CourseType { get; set; }

		/// <summary>
		/// ループするかどうかを取得または設定します。
		/// </summary>
		[ContentSerializer(Optional = true)]
		public bool Loop { get; set; }

		/// <summary>
		/// 一周するかどうかを取得または設定します。
		/// </summary>
		[ContentSerializer(Optional = true)]
		public bool TurnLoop { get; set; }

		/// <summary>
		/// ループ回数を取得または設定します。
		/// </summary>
		[ContentSerializer(Optional = true)]
		public int LoopCount { get; set; }

		/// <summary>
		/// 無限ループするかどうかを取得または設定します。
		/// </summary>
		[ContentSerializer(Optional = true)]
		public bool InfinityLoop
		{
			// Infinite looping is not stored separately; it is derived entirely from LoopCount.
			get
			{
				// Any negative count means infinite: -1 or -5 reads true, while 0 or 3 reads
				// false.
				return (0 > this.LoopCount);
			}
			// The setter only writes when value is true. It stores -1 so the getter reports true.
			set
			{
				// Assigning false leaves LoopCount untouched, so a count that is already negative
				// still reads as infinite. To end infinite looping, set LoopCount to zero or more.
				// An InfinityLoop of true in content overwrites any LoopCount written before it.
				if (value)
				{
					this.LoopCount = -1;
				}
			}
		}

		/// <summary>
		/// メモリの名前を取得または設定します。
		/// </summary>
		[ContentSerializer(Optional = true)]
		public string MemoryName { get; set; }

		/// <summary>
		/// メモリ アイテムを取得または設定します。
		/// </summary>
		[ContentSerializerIgnore]
		public MemoryItem MemoryItem { get; set; }

		/// <summary>
		/// コース ポイント データ ディクショナリーを取得または設定します。
		/// </summary>
		public System.Collections.Generic.Dictionary<string, CoursePointData>
			CoursePointDataDic { get; set; }

		/// <summary>
		/// コース ポイント データの配列を取得または設定します。
		/// </summary>
		[ContentSerializerIgnore]
		public CoursePointData[] CoursePointDatas { get; set; }

		#endregion

		#region 公開メソッド

		/// <summary>
		/// キー文字列に対応するコース ポイント データを取得します。
		/// </summary>
		/// <param name="key">キーを表す文字列です。</param>
		/// <returns>コース ポイント データです。</returns>
		public CoursePointData GetCoursePointData(string key)
		{
			// The lookup reads only the serialized CoursePointDataDic. CoursePointDatas is ignored
			// by the serializer and is not consulted here.
			return Util.GetData<CoursePointData>(this.CoursePointDataDic, key);
		}

		#endregion
	}
}
