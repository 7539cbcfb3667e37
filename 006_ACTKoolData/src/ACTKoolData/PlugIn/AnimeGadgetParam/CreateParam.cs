/*
 * Holds the settings used when an animated gadget is created: its layer, animation and action
 * program, activity and move range, afterimage, behaviour flags, status parameters and link to a
 * parent gadget. Each name string is what gets serialized. The object it names (AnimeData,
 * ActionProgramData, MemoryItem) is excluded from serialization and stays null until it is
 * assigned after loading. StatusParamDic is likewise excluded, while ContentStatusParamDic, keyed
 * by StatusParamType, is serialized.
 */
namespace ACTKoolData.PlugIn.AnimeGadgetParam
{
	using Microsoft.Xna.Framework;

	public class CreateParam
	{
		private byte _layer;
		private string _animeName;
		private AnimeData _animeData;
		private string _actionProgramName;
		private ActionProgramData _actionProgramData;
		private bool _alwaysActivity;
		private float _activityCameraRange;
		private bool _useMoveRange;
		private Vector2 _moveRangeLocationPercent;
		private Vector2 _moveRangeSizePercent;
		private bool _showAfterImage;
		private string _afterImageCountMemoryName;
		private Material.MemoryItem _afterImageCountMemoryItem;
		private string _afterImageAnimeName;
		private AnimeData _afterImageAnimeData;
		private ushort _afterImageFrame;
		private bool _fixedAfterImage;
		private bool _autoDestroy;
		private bool _cameraIgnore;
		private bool _damageBlinkOff;
		private bool _useMyLayer;
		private bool _overlap;
		/// <summary>
		/// GetStatusParam reads only StatusParamDic, so a value that exists only in
		/// ContentStatusParamDic is not returned by it.
		/// </summary>
		private System.Collections.Generic.Dictionary<StatusParamType, ushort> _contentStatusParamDic;
		private System.Collections.Generic.Dictionary<byte, ushort> _statusParamDic;
		private string _parentGadgetName;
		private byte _connectIndex;
		private JointType _jointType;
		private bool _parentDamage;

		public byte Layer { get => _layer; set => _layer = value; }

		public string AnimeName { get => _animeName; set => _animeName = value; }

		[Microsoft.Xna.Framework.Content.ContentSerializerIgnoreAttribute]
		public AnimeData AnimeData { get => _animeData; set => _animeData = value; }

		public string ActionProgramName { get => _actionProgramName; set => _actionProgramName = value; }

		[Microsoft.Xna.Framework.Content.ContentSerializerIgnoreAttribute]
		public ActionProgramData ActionProgramData { get => _actionProgramData; set => _actionProgramData = value; }

		public bool AlwaysActivity { get => _alwaysActivity; set => _alwaysActivity = value; }

		[Microsoft.Xna.Framework.Content.ContentSerializerAttribute( Optional = true )]
		public float ActivityCameraRange { get => _activityCameraRange; set => _activityCameraRange = value; }

		public bool UseMoveRange { get => _useMoveRange; set => _useMoveRange = value; }

		/// <summary>
		/// These two percent vectors are optional and stay (0,0) when absent from content.
		/// </summary>
		[Microsoft.Xna.Framework.Content.ContentSerializerAttribute( Optional = true )]
		public Vector2 MoveRangeLocationPercent { get => _moveRangeLocationPercent; set => _moveRangeLocationPercent = value; }

		[Microsoft.Xna.Framework.Content.ContentSerializerAttribute( Optional = true )]
		public Vector2 MoveRangeSizePercent { get => _moveRangeSizePercent; set => _moveRangeSizePercent = value; }

		public bool ShowAfterImage { get => _showAfterImage; set => _showAfterImage = value; }

		[Microsoft.Xna.Framework.Content.ContentSerializerAttribute( Optional = true )]
		public string AfterImageCountMemoryName { get => _afterImageCountMemoryName; set => _afterImageCountMemoryName = value; }

		[Microsoft.Xna.Framework.Content.ContentSerializerIgnoreAttribute]
		public Material.MemoryItem AfterImageCountMemoryItem { get => _afterImageCountMemoryItem; set => _afterImageCountMemoryItem = value; }

		[Microsoft.Xna.Framework.Content.ContentSerializerAttribute( Optional = true )]
		public string AfterImageAnimeName { get => _afterImageAnimeName; set => _afterImageAnimeName = value; }

		[Microsoft.Xna.Framework.Content.ContentSerializerIgnoreAttribute]
		public AnimeData AfterImageAnimeData { get => _afterImageAnimeData; set => _afterImageAnimeData = value; }

		[Microsoft.Xna.Framework.Content.ContentSerializerAttribute( Optional = true )]
		public ushort AfterImageFrame { get => _afterImageFrame; set => _afterImageFrame = value; }

		[Microsoft.Xna.Framework.Content.ContentSerializerAttribute( Optional = true )]
		public bool FixedAfterImage { get => _fixedAfterImage; set => _fixedAfterImage = value; }

		public bool AutoDestroy { get => _autoDestroy; set => _autoDestroy = value; }

		public bool CameraIgnore { get => _cameraIgnore; set => _cameraIgnore = value; }

		public bool DamageBlinkOff { get => _damageBlinkOff; set => _damageBlinkOff = value; }

		public bool UseMyLayer { get => _useMyLayer; set => _useMyLayer = value; }

		/// <summary>
		/// AnimeGadgetData.Initialize reads this flag: false makes CheckHitObject true at once, and
		/// true leads to a scan of the action programs' branch conditions.
		/// </summary>
		public bool Overlap { get => _overlap; set => _overlap = value; }

		public System.Collections.Generic.Dictionary<StatusParamType, ushort> ContentStatusParamDic { get => _contentStatusParamDic; set => _contentStatusParamDic = value; }

		[Microsoft.Xna.Framework.Content.ContentSerializerIgnoreAttribute]
		public System.Collections.Generic.Dictionary<byte, ushort> StatusParamDic { get => _statusParamDic; set => _statusParamDic = value; }

		public string ParentGadgetName { get => _parentGadgetName; set => _parentGadgetName = value; }

		/// <summary>
		/// When absent, ConnectIndex is 0, JointType is its enum's zero value and ParentDamage is
		/// false.
		/// </summary>
		[Microsoft.Xna.Framework.Content.ContentSerializerAttribute( Optional = true )]
		public byte ConnectIndex { get => _connectIndex; set => _connectIndex = value; }

		[Microsoft.Xna.Framework.Content.ContentSerializerAttribute( Optional = true )]
		public JointType JointType { get => _jointType; set => _jointType = value; }

		[Microsoft.Xna.Framework.Content.ContentSerializerAttribute( Optional = true )]
		public bool ParentDamage { get => _parentDamage; set => _parentDamage = value; }

		/// <summary>
		/// The two optional afterimage names start as empty strings, so content that omits them
		/// leaves "" rather than null.
		/// </summary>
		public CreateParam( ) => AfterImageCountMemoryName = AfterImageAnimeName = string.Empty;

		/// <summary>
		/// The enum is cast to byte to index StatusParamDic, and a missing key gives 0. For
		/// example, with a type whose byte value is 3, a dictionary {3: 50} gives 50 and an empty
		/// dictionary gives 0. StatusParamDic must be non-null.
		/// </summary>
		public ushort GetStatusParam( StatusParamType statusParamType ) => StatusParamDic.ContainsKey( ( byte )statusParamType ) ? StatusParamDic[( byte )statusParamType] : ( ushort )0;
	}
}
