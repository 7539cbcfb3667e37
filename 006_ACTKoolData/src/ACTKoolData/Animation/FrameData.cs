/*
 * Holds the settings of one animation frame: its duration, interpolation, sound, draw parameters,
 * sprite pattern position, three collision areas and connect data. Members marked
 * ContentSerializerIgnore are not read from content, and Optional members may be absent and then
 * keep their constructor or default values.
 */
namespace ACTKoolData.Animation
{
	public class FrameData
	{
		private float _startTime;
		private float _time;
		private InterpolationType _interpolationType;
		private string _seName;
		private Material.SEItem _seItem;
		private DrawParam _drawParam;
		private Microsoft.Xna.Framework.Point _patternPos;
		private CollisionData _gadgetCollision;
		private CollisionData _tileCollision;
		private CollisionData _attackCollision;
		private System.Collections.Generic.List<ConnectData> _connectDataList;

		/// <summary>
		/// Because it is excluded from serialization, StartTime is 0 after loading unless other
		/// code assigns it.
		/// </summary>
		[Microsoft.Xna.Framework.Content.ContentSerializerIgnoreAttribute]
		public float StartTime { get => _startTime; set => _startTime = value; }

		public float Time { get => _time; set => _time = value; }

		[Microsoft.Xna.Framework.Content.ContentSerializerAttribute( Optional = true )]
		public InterpolationType InterpolationType { get => _interpolationType; set => _interpolationType = value; }

		public string SEName { get => _seName; set => _seName = value; }

		[Microsoft.Xna.Framework.Content.ContentSerializerAttribute( Optional = true )]
		public Material.SEItem SEItem { get => _seItem; set => _seItem = value; }

		public DrawParam DrawParam { get => _drawParam; set => _drawParam = value; }

		public Microsoft.Xna.Framework.Point PatternPos { get => _patternPos; set => _patternPos = value; }

		public CollisionData GadgetCollision { get => _gadgetCollision; set => _gadgetCollision = value; }

		/// <summary>
		/// The constructor's chained assignment gives TileCollision and AttackCollision one shared
		/// CollisionData instance, so both refer to the same object until one of them is assigned
		/// another; GadgetCollision and ConnectDataList start null.
		/// </summary>
		[Microsoft.Xna.Framework.Content.ContentSerializerAttribute( Optional = true )]
		public CollisionData TileCollision { get => _tileCollision; set => _tileCollision = value; }

		[Microsoft.Xna.Framework.Content.ContentSerializerAttribute( Optional = true )]
		public CollisionData AttackCollision { get => _attackCollision; set => _attackCollision = value; }

		public System.Collections.Generic.List<ConnectData> ConnectDataList { get => _connectDataList; set => _connectDataList = value; }

		//コンストラクタ
		public FrameData() => TileCollision = AttackCollision = new CollisionData();
	}
}
