/*
 * Computes a hit rectangle for an animated sprite by scaling a percentage offset and a percentage
 * size against the current pattern's pixel dimensions. GetCollisionRect first shifts the draw
 * location by the animation's base offset. It then converts both percentages to pixels and
 * truncates them to whole pixels. The result is packed as left, top, width and height into a
 * Vector4.
 */
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace ACTKoolData.Animation
{
	/// <summary>
	/// 当たり判定のデータです。
	/// </summary>
	public class CollisionData
	{
		private bool _Check;
		/// <summary>
		/// 当たり判定データを使用するかどうかのフラグです。
		/// trueなら当たり判定のサイズを取得できます。
		/// </summary>
		public bool Check
		{
			get { return _Check; }
			set { _Check = value; }
		}

		/// <summary>
		/// オフセットの画像サイズ比率です。
		/// (X:0～100, Y:0～100)
		/// </summary>
		[ContentSerializer(Optional = true)]
		public Vector2 OffsetPercent { get; set; }

		/// <summary>
		/// 当たり判定サイズの画像サイズ比率です。
		/// (X:0～100, Y:絶対値で0～100, トータルは100までが上限)
		/// </summary>
		[ContentSerializer(Optional = true)]
		public Vector2 SizePercent { get; set; }

		/// <summary>
		/// 当たり判定の座標とサイズを取得します。
		/// Xが左端座標、Yが上端座標、Zが横幅、Wが縦幅になります。
		/// </summary>
		/// <param name="location">描画位置の座標です。</param>
		/// <param name="animeInfoData">描画アニメーションの情報です。</param>
		/// <returns>当たり判定の座標とサイズを返します。</returns>
		public Vector4 GetCollisionRect(Vector2 location, AnimeInfoData animeInfoData)
		{
			// When the flag is off or no animation info is given, the method returns an all-zero
			// rectangle with width and height of zero instead of touching the null argument.
			if (Check == false || animeInfoData == null)
				return Vector4.Zero;

			// 描画位置の補正
			location += animeInfoData.DrawBaseOffset;

			// 画像のサイズ
			Vector2 imgSize = new Vector2(animeInfoData.PatternWidth, animeInfoData.PatternHeight);

			// オフセットは画像サイズからパーセンテージで
			Vector2 offsetPercent = OffsetPercent * imgSize / new Vector2(100.0f, 100.0f);

			// 判定サイズは、画像サイズに対してパーセンテージで設定
			Vector2 sizePercent = SizePercent * imgSize / new Vector2(100.0f, 100.0f);

			// Example: a 64x32 pattern with OffsetPercent (25, 50) and SizePercent (50, 50) gives
			// an offset of (16, 16) and a size of (32, 16). The int casts drop fractions, so 33.3
			// pixels becomes 33, but the location itself keeps its fractional part.
			return new Vector4(
				location.X + (int)offsetPercent.X,
				location.Y + (int)offsetPercent.Y,
				(int)sizePercent.X,
				(int)sizePercent.Y
				);
		}
	}
}
