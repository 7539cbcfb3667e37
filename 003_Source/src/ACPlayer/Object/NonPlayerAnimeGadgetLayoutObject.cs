/*
 * Drives the per-frame behaviour of a non-player anime gadget. It holds its own five status
 * values, switches itself on and off by camera range, applies queued hit-point changes, and on
 * death either resets to its layout start to revive later or releases its family. In UpdateGadget,
 * an object with a top parent follows that parent's show state, while a top-level object is
 * clamped to the canvas area and killed when off the map. Death handling, HP application and the
 * camera check follow, and an active object then runs branching, attack and talk. Movement runs
 * only when the object has no parent layout object and no course gadget. CalcDamage only
 * accumulates into addHP, which the next UpdateGadget applies.
 */
using ACTKoolData;
using ACTKoolData.Material;
using ACTKoolData.PlugIn;
using AnimeGadgetParam = ACTKoolData.PlugIn.AnimeGadgetParam;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace ACPlayer.Object
{
	/// <summary>
	/// 非プレイヤー用のアニメギミック・レイアウトオブジェクト
	/// </summary>
	public class NonPlayerAnimeGadgetLayoutObject : AnimeGadgetLayoutObject
	{
		/// <summary>
		/// タイルオブジェクトを追加するかどうか
		/// </summary>
		protected override bool UseTouchTile { get { return false; } }

		/// <summary>
		/// 移動速度
		/// </summary>
		protected override float MoveSpeedPercent { get { return 100; } }

		/// <summary>
		/// ジャンプ速度
		/// </summary>
		protected override float MoveJumpSpeed { get { return jumpSpeed; } }

		/// <summary>
		/// 残像数
		/// </summary>
		protected override int AfterImageCount
		{
			get
			{
				// No memory item means no after-images.
				MemoryItem memoryItem = AnimeGadgetData.CreateParam.AfterImageCountMemoryItem;
				return (memoryItem == null) ? 0 : (int)memoryItem.Value;
			}
		}

		/// <summary>
		/// ステータス値配列
		/// </summary>
		private float[] statusParams = new float[5];

		/// <summary>
		/// fieldData.xml 用コンストラクタ
		/// </summary>
		public NonPlayerAnimeGadgetLayoutObject()
		{
			// Gives the object an empty layout data so the fields are not null before it is filled
			// in.
			SrcData = new AnimeGadgetLayoutData();
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="srcData">元データ</param>
		/// <param name="parentLayer">親の描画レイヤー</param>
		/// <param name="familyId">ファミリーID</param>
		public NonPlayerAnimeGadgetLayoutObject(
			AnimeGadgetLayoutData srcData, CanvasLayerObject parentLayer, uint familyId)
			: base(srcData, parentLayer, familyId)
		{
		}

		/// <summary>
		/// ステータス値の初期化
		/// </summary>
		/// <param name="acPlayerEngine">ACPlayerエンジン</param>
		protected override void InitializeStatusParam(ACPlayerEngine acPlayerEngine)
		{
			// Copies each creation-param status value from HitPointP up to type value 4, matching
			// the five-entry status array.
			for (StatusParamType statusParamType = StatusParamType.HitPointP;
					(int)statusParamType < 5; statusParamType++)
			{
				SetStatusParam(statusParamType, AnimeGadgetData.CreateParam.GetStatusParam(statusParamType));
			}
			// Any pending HP change is discarded on (re)initialization.
			addHP = 0;
		}

		/// <summary>
		/// 会話の更新
		/// </summary>
		/// <param name="acPlayerEngine">ACPlayerエンジン</param>
		private void UpdateTalk(ACPlayerEngine acPlayerEngine)
		{
			// Talk stays set until no message is showing, so a blocked talk request is retried on
			// later frames.
			if (Talk && !acPlayerEngine.IsShowMessage)
			{
				acPlayerEngine.OpenMessage(CollisionLocation,
					ActionProgramData.MessageWindowParts, ActionProgramData.MessageTextItem,
					ActionProgramData.MessageOffset, ActionProgramData.MessageSize);
				Talk = false;
			}
		}

		/// <summary>
		/// ギミックの更新
		/// </summary>
		/// <param name="acPlayerEngine">ACPlayerエンジン</param>
		/// <param name="elapsedGameTime">前回の upadte() からの経過時間</param>
		protected override void UpdateGadget(ACPlayerEngine acPlayerEngine, TimeSpan elapsedGameTime)
		{
			CanvasData canvasData;
			if (null == topParentAnimeGadgetLayoutObject)
			{
				if (Active)
				{
					Viewport viewport = acPlayerEngine.Viewport;
					canvasData = acPlayerEngine.CurrentPlugInCanvas.SrcData;
					// The allowed area extends one viewport past each canvas edge, e.g. canvas
					// 2000x1000 with viewport 800x600 gives (-800, -600, 3600, 2200).
					Rectangle cameraMoveArea = new Rectangle(
						-viewport.Width, -viewport.Height,
						canvasData.Width + viewport.Width * 2, canvasData.Height + viewport.Height * 2);
					AdjustLocation(cameraMoveArea);
					if (!SrcData.AnimeGadgetData.CreateParam.AlwaysActivity)
					{
						if (IsOutOfMap(acPlayerEngine))
						{
							Death = true;
							Release = true;
						}
					}
					// Player-group objects are killed once the camera check fails, even when
					// AlwaysActivity is set.
					if (PlayerGroup && !acPlayerEngine.IsCameraActive(CollisionLocation))
					{
						Death = true;
						Release = true;
					}
				}
			}
			else
			{
				// A child does nothing while its top parent is dead, and is hidden while the
				// parent restarts or is inactive; a hidden child stops here.
				if (topParentAnimeGadgetLayoutObject.Death)
				{
					return;
				}
				if (topParentAnimeGadgetLayoutObject.Restart)
				{
					Show = false;
				}
				else if (!topParentAnimeGadgetLayoutObject.Active)
				{
					Show = false;
				}
				else
				{
					Show = topParentAnimeGadgetLayoutObject.Show;
				}
				if (!Show)
				{
					return;
				}
			}

			// 死亡
			if (Death || Release)
			{
				// Revivable objects are reset to their layout start and go inactive; Destroy is
				// skipped when Restart is already set, as after CheckCamera's off-camera kill.
				// Other objects release their family.
				if (!SrcData.Direct && AnimeGadgetData.DestroyParam.Revive)
				{
					if (!Restart)
					{
						Destroy(acPlayerEngine);
					}
					ResetParam(acPlayerEngine);
				}
				else
				{
					ReleaseFamily(acPlayerEngine, Release);
				}
				return;
			}

			// Pending HP is added and clamped, e.g. HP 10 with addHP -15 gives 0, sets ZeroHP and,
			// with AutoDestroy, Death; the death branch above handles that on the next frame.
			// Healing is capped at the creation-param HP.
			if (0 != addHP)
			{
				float maxHP, currentHP;
				currentHP = GetStatusParam(StatusParamType.HitPointP) + addHP;
				if (currentHP <= 0)
				{
					if (AnimeGadgetData.CreateParam.AutoDestroy)
					{
						Death = true;
					}
					ZeroHP = true;
					currentHP = 0;
				}
				maxHP = AnimeGadgetData.CreateParam.GetStatusParam(StatusParamType.HitPointP);
				if (maxHP < currentHP)
				{
					currentHP = maxHP;
				}
				addHP = 0;
				SetStatusParam(StatusParamType.HitPointP, currentHP);
			}
			// The camera check runs even while inactive, because that is how an inactive object
			// becomes active.
			CheckCamera(acPlayerEngine);

			// 非稼働中
			if (!Active)
			{
				return;
			}

			UpdateActionProgramBranchCondition(acPlayerEngine);

			UpdateAttack(acPlayerEngine, elapsedGameTime);		// 攻撃
			UpdateTalk(acPlayerEngine);		// 会話

			// レイアウトに属しているか
			if (null != parentAnimeGadgetLayoutObject)
			{
				return;
			}
			// 陣営に属しているか
			if (null != CourseGadgetData)
			{
				return;
			}
			UpdateMove(acPlayerEngine, elapsedGameTime);		// 移動
		}

		/// <summary>
		/// ステータス値の取得
		/// </summary>
		/// <param name="statusParamType">ステータス値種別</param>
		/// <returns>ステータス値</returns>
		public override float GetStatusParam(StatusParamType statusParamType)
		{
			// Without the status array every value reads as 0, and writes below are ignored.
			return (null == statusParams) ? 0 : statusParams[(int)statusParamType];
		}

		/// <summary>
		/// ステータス値の設定
		/// </summary>
		/// <param name="statusParamType">ステータス値種別</param>
		/// <param name="param">ステータス値</param>
		public override void SetStatusParam(StatusParamType statusParamType, float param)
		{
			if (null != statusParams)
			{
				statusParams[(int)statusParamType] = param;
			}
		}

		/// <summary>
		/// 再初期化
		/// </summary>
		/// <param name="acPlayerEngine">ACPlayerエンジン</param>
		private void ResetParam(ACPlayerEngine acPlayerEngine)
		{
			InitializeStatusParam(acPlayerEngine);
			JumpVec = 0;

			ZeroHP = Fall = Jump = Active = Talk = Death = Release = CopyHP = NoDamage = Climb = Damage = LockOn = false;
			// Restart keeps CheckCamera from reactivating the object until it has left camera
			// range once, which clears Restart.
			Restart = true;

			if (null != SrcData)
			{
				InitLocation(SrcData.Location);
			}
			Show = false;
			SetActionProgramData(acPlayerEngine, initActionProgramData, DirType.None, FaceDirType.None, true);
		}

		/// <summary>
		/// ギミックファミリーを解放
		/// </summary>
		/// <param name="acPlayerEngine">ACPlayerエンジン</param>
		/// <param name="release">解放かどうか</param>
		protected override void ReleaseFamily(ACPlayerEngine acPlayerEngine, bool release)
		{
			base.ReleaseFamily(acPlayerEngine, release);
			// After the base release the object is removed and its action program and parent links
			// are cleared.
			Remove();
			ActionProgramData = null;
			topParentAnimeGadgetLayoutObject = parentAnimeGadgetLayoutObject = null;
		}

		/// <summary>
		/// Pending HP change collected by CalcDamage and applied in UpdateGadget.
		/// </summary>
		private float addHP;

		/// <summary>
		/// カメラチェック
		/// </summary>
		/// <param name="acPlayerEngine">ACPlayerエンジン</param>
		private void CheckCamera(ACPlayerEngine acPlayerEngine)
		{
			AnimeGadgetParam.CreateParam createParam = AnimeGadgetData.CreateParam;
			if (createParam.AlwaysActivity)
			{
				return;
			}
			Vector2 gadgetSize = Size;
			// The range grows by ActivityCameraRange tiles plus the gadget size, e.g. range 2,
			// tile width 32 and width 48 give 112 pixels horizontally.
			bool inCameraRange = acPlayerEngine.IsCameraActive(
				CollisionLocation, gadgetSize,
				new Vector2(
					createParam.ActivityCameraRange * acPlayerEngine.CurrentPlugInData.TileWidth + gadgetSize.X,
					createParam.ActivityCameraRange * acPlayerEngine.CurrentPlugInData.TileHeight + gadgetSize.Y));
			// An active object out of range with no parent is marked Restart, Release and Death
			// for the death branch next frame; an inactive object activates when in range unless
			// Restart is set, and leaving range clears Restart.
			if (Active)
			{
				if (inCameraRange || null != parentAnimeGadgetLayoutObject)
				{
					return;
				}
				Restart = Release = Death = true;
			}
			else
			{
				if (inCameraRange)
				{
					if (!Restart)
					{
						Active = Show = true;
					}
				}
				else
				{
					Restart = false;
				}
			}
		}

		/// <summary>
		/// 被ダメージ計算
		/// </summary>
		/// <param name="acPlayerEngine">ACPlayerエンジン</param>
		/// <param name="attackerObject">攻撃側のギミック</param>
		/// <param name="checkAttack">攻撃判定チェックをするかどうか</param>
		/// <returns>true：ダメージを受けた、false：ダメージを受けなかった</returns>
		public override bool CalcDamage(ACPlayerEngine acPlayerEngine, AnimeGadgetLayoutObject attackerObject, bool checkAttack)
		{
			if (!base.CalcDamage(acPlayerEngine, attackerObject, checkAttack))
			{
				return false;
			}
			// With ParentDamage set, the hit is forwarded to the top parent with its attack check
			// off, and this object only blinks.
			if (null != topParentAnimeGadgetLayoutObject && AnimeGadgetData.CreateParam.ParentDamage)
			{
				topParentAnimeGadgetLayoutObject.Damage = true;
				topParentAnimeGadgetLayoutObject.CalcDamage(acPlayerEngine, attackerObject, false);
				SetBlinkTime(acPlayerEngine);
			}
			else if (!checkAttack || ((0 != GetStatusParam(StatusParamType.AttackPointP)) &&
						FrameData.AttackCollision.Check)) 
			{
				// The loss is the attacker's AttackPointP scaled by this object's
				// AttackDamageRateP percent, e.g. 20 at 50 subtracts 10. The method returns true
				// even when neither branch changes HP.
				addHP -= attackerObject.GetStatusParam(StatusParamType.AttackPointP) *
					GetStatusParam(StatusParamType.AttackDamageRateP) / 100;
				SetBlinkTime(acPlayerEngine);
			}
			return true;
		}
	}
}
