/*
 * Draws an after-image copy of an animation, always using the first action and its first status,
 * and takes part in no collision. Initialize picks that action and status. The Draw overload that
 * takes a location and layer depth stores both and then calls the override Draw. The override
 * copies the caller's draw parameters into the object from ProjectData.ObjectDrawParam, offsets
 * them by Location and hands drawing to the action data.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using ACTKoolData;
using ACTKoolData.Animation;
using ACTKoolData.PlugIn;

namespace ACPlayer.Object
{
    /// <summary>
	/// アニメーションオブジェクト
	/// </summary>
	public class AfterImageAnimeLayoutObject : AnimeLayoutObject<AnimeData>
	{
		#region フィールド

		/// <summary>
		/// 元となるアニメーション動作データ
		/// </summary>
		private AnimeActionData animeActionData;

		/// <summary>
		/// 描画順序
		/// </summary>
		private float layerDepth;

		#endregion

		#region AnimeLayoutObject<AnimeData>プロパティのオーバーライド

		/// <summary>
		/// 参照先のアニメーションパターンデータ
		/// </summary>
		public override AnimeInfoData AnimeInfoData
		{
			get
			{
				// Stays null until Initialize finds at least one action, so callers must handle a
				// null pattern.
				if (animeActionData == null)
				{
					return null;
				}

				return animeActionData.AnimeInfoData;
			}
		}

		#endregion
		#region コンストラクタ

		/// <summary>
		/// アニメーションオブジェクトの新しいインスタンスを初期化します。
		/// </summary>
		public AfterImageAnimeLayoutObject(AnimeData srcData)
            : base(srcData)
        {
            
        }

		/// <summary>
		/// 残像は当たり判定を持たない
		/// </summary>
		public override void UpdateCollision(ACPlayerEngine acPlayerEngine)
		{
		}

		#endregion

		#region メソッド

		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="acPlayerEngine">ACプレイヤーエンジン</param>
		public override void Initialize(ACPlayerEngine acPlayerEngine)
		{
			base.Initialize(acPlayerEngine);

			// 初期のアニメーション動作番号
			if (SrcData.AnimeActionDatas.Length > 0)
			{
				animeActionData = SrcData.AnimeActionDatas[0];
				// A null action or an empty status list leaves StatusData unset, and Draw then
				// draws nothing.
				if (animeActionData != null && animeActionData.AnimeStatusDataList.Count > 0)
				{
					// 初期のステータス動作番号
					StatusData = animeActionData.AnimeStatusDataList[0];
				}
			}

			Show = true;
		}

		/// <summary>
		/// 描画
		/// </summary>
		/// <param name="sb">SpriteBatch</param>
		/// <param name="drawParam">描画情報</param>
		public override void Draw(SpriteBatch sb, DrawParam drawParam)
		{
			// Returns early before Initialize or when no status could be chosen.
			if (animeActionData == null || StatusData == null)
			{
				return;
			}

			FrameData frameData = FrameData;
			if (null == frameData) return;

			// 描画情報のコピー
			DrawParam param = ProjectData.ObjectDrawParam;
			drawParam.CopyTo(param);

			// 描画の相対位置
			param.Offset += Location;

			// Passes the current frame index and time so the after-image shows the same frame as
			// this object.
			animeActionData.Draw(sb, StatusData, FrameIndex, FrameTime, param, layerDepth);
		}

		/// <summary>
		/// 描画
		/// </summary>
		/// <param name="sb">SpriteBatch</param>
		/// <param name="location">描画座標</param>
		/// <param name="drawParam">描画情報</param>
		/// <param name="layerDepth">描画順序</param>
		public void Draw(SpriteBatch sb, Vector2 location, DrawParam drawParam, float layerDepth)
		{
			// 座標更新
			Location = location;
			// Kept in a field because the override Draw has no depth parameter.
			this.layerDepth = layerDepth;
			Draw(sb, drawParam);
		}
		#endregion
	}
}
