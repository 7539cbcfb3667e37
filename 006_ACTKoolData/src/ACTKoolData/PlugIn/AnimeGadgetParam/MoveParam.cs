using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace ACTKoolData.PlugIn.AnimeGadgetParam
{
	/// <summary>
	/// AnimeGadgetParamのMove用パラメータです。
	/// </summary>
	public class MoveParam
	{
		private ControllerType _ControllerType;
		/// <summary>
		/// コントローラーの種類です。
		/// </summary>
		public ControllerType ControllerType
		{
			get { return _ControllerType; }
			set { _ControllerType = value; }
		}

		/// <summary>
		/// Move, Acceleration and Reduce are optional in serialized content and stay zero when
		/// absent. Max, JumpPower and Gravity carry no Optional flag, so the content must supply
		/// them.
		/// </summary>
		private bool _UseAcceleration;
		/// <summary>
		/// 加速を利用するかのフラグです。
		/// trueにすると加速での移動が可能になります。
		/// </summary>
		public bool UseAcceleration
		{
			get { return _UseAcceleration; }
			set { _UseAcceleration = value; }
		}

		/// <summary>
		/// デフォルトの移動量(単位はPixel)です。
		/// </summary>
		[ContentSerializer(Optional = true)]
		public Vector2 Move { get; set; }

		/// <summary>
		/// 加速での移動時の加速力(単位はPixel)です。
		/// </summary>
		[ContentSerializer(Optional = true)]
		public Vector2 Acceleration { get; set; }

		/// <summary>
		/// 加速中に減速する値(単位はPixel)です。
		/// </summary>
		[ContentSerializer(Optional = true)]
		public Vector2 Reduce { get; set; }
		
		/// <summary>
		/// 加速の最大値(単位はPixel)です。
		/// </summary>
		public Vector2 Max { get; set; }
		
		/// <summary>
		/// ジャンプのYの移動量(単位はPixel)です。
		/// </summary>
		public float JumpPower { get; set; }
		
		/// <summary>
		/// 重力の大きさ(単位はPixel)です。
		/// </summary>
		public float Gravity { get; set; }
	}
}
