/*
 * Extends frame data with an optional center, scale and angle; the constructor sets Scale to
 * Vector2.One, so content that omits it keeps a scale of (1,1) instead of (0,0).
 */
namespace ACTKoolData.PlugIn
{
	using Microsoft.Xna.Framework;

	public class AnimeFrameData : Animation.FrameData
	{
		private Vector2 _center;
		private Vector2 _scale;
		private float _angle;

		[Microsoft.Xna.Framework.Content.ContentSerializerAttribute( Optional = true )]
		public Vector2 Center { get => _center; set => _center = value; }

		[Microsoft.Xna.Framework.Content.ContentSerializerAttribute( Optional = true )]
		public Vector2 Scale { get => _scale; set => _scale = value; }

		[Microsoft.Xna.Framework.Content.ContentSerializerAttribute( Optional = true )]
		public float Angle { get => _angle; set => _angle = value; }

		//コンストラクタ
		public AnimeFrameData( ) => Scale = Vector2.One;
	}
}
