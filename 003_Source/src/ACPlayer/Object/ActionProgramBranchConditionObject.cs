/*
 * Evaluates one branch condition of a gadget's action program on each update. The enabled checks
 * are joined with AND or OR, depending on SrcData.And. Initialize must bind the gadget before
 * Update runs. Update walks the checks in a fixed order and stops at the first one that decides
 * the result, leaving the outcome in IsBranch.
 */
using System;
using ACTKoolData;
using ACTKoolData.PlugIn;

namespace ACPlayer.Object
{
	public class ActionProgramBranchConditionObject : BranchConditionObject<ActionProgramBranchConditionData>
	{
		private AnimeGadgetLayoutObject animeGadgetLayoutObject;

		/// <summary>
		/// Passes the typed source data to the base class as its general branch condition data.
		/// </summary>
		protected override BranchConditionData BranchConditionData
		{
			get
			{
				return SrcData;
			}
		}

		public ActionProgramBranchConditionObject()
		{
		}

		public void Initialize(AnimeGadgetLayoutObject animeGadgetLayoutObject)
		{
			this.animeGadgetLayoutObject = animeGadgetLayoutObject;
		}

		public void Update(ACPlayerEngine acPlayerEngine, TimeSpan elapsedGameTime)
		{
			ControllerType controllerType = animeGadgetLayoutObject.SrcData.AnimeGadgetData.MoveParam.ControllerType;
			Update(acPlayerEngine, controllerType, elapsedGameTime);
			// The base update may already have set IsBranch. In OR mode a true result is kept, and
			// in AND mode a false result is final, so both cases skip the checks below.
			if (!SrcData.And) {
				if (IsBranch) return;
			} else if (!IsBranch) return;

			// Presets IsBranch to the value an early return leaves behind: true in OR mode, where
			// the first check that holds returns, and false in AND mode, where the first check
			// that fails returns.
			IsBranch = !SrcData.And;

			// Each check follows this pattern: a condition that holds ends OR mode, a condition
			// that fails ends AND mode, and anything else falls through to the next enabled check.
			if (SrcData.NoInput) {
				if (acPlayerEngine.IsControllerNoInput(controllerType)) {
					if (!SrcData.And) return;
				} else if (SrcData.And) return;
			}

			if (SrcData.HitWall) {
				if (animeGadgetLayoutObject.HitWall) {
					if (!SrcData.And) return;
				} else if (SrcData.And) return;
			}

			if (SrcData.PeakJump) {
				if (animeGadgetLayoutObject.PeakJump) {
					if (!SrcData.And) return;
				} else if (SrcData.And) return;
			}

			if (SrcData.Floor) {
				if (animeGadgetLayoutObject.Floor) {
					if (!SrcData.And) return;
				} else if (SrcData.And) return;
			}

			if (SrcData.Hole) {
				// A hole counts as the absence of Floor, so enabling both Hole and Floor can never
				// satisfy AND mode.
				if (!animeGadgetLayoutObject.Floor) {
					if (!SrcData.And) return;
				} else if (SrcData.And) return;
			}

			if (SrcData.ExistWall) {
				if (animeGadgetLayoutObject.ExistWall) {
					if (!SrcData.And) return;
				} else if (SrcData.And) return;
			}

			if (SrcData.NextHole) {
				if (animeGadgetLayoutObject.NextHole) {
					if (!SrcData.And) return;
				} else if (SrcData.And) return;
			}

			if (SrcData.HitObject) {
				if (animeGadgetLayoutObject.HitObject) {
					if (!SrcData.And) return;
				} else if (SrcData.And) return;
			}

			if (SrcData.Step) {
				if (animeGadgetLayoutObject.Step) {
					if (!SrcData.And) return;
				} else if (SrcData.And) return;
			}

			if (SrcData.Damage) {
				if (animeGadgetLayoutObject.Damage) {
					if (!SrcData.And) return;
				} else if (SrcData.And) return;
			}

			if (SrcData.ZeroHP) {
				if (animeGadgetLayoutObject.ZeroHP) {
					if (!SrcData.And) return;
				} else if (SrcData.And) return;
			}

			if (SrcData.OutOfCamera) {
				if (animeGadgetLayoutObject.IsOutOfCamera(acPlayerEngine)) {
					if (!SrcData.And) return;
				} else if (SrcData.And) return;
			}

			if (SrcData.LockOn) {
				if (animeGadgetLayoutObject.LockOn) {
					if (!SrcData.And) return;
				} else if (SrcData.And) return;
			}

			AnimeGadgetLayoutObject playerGadgetLayoutObject = acPlayerEngine.PlayerGadgetLayoutObject;
			// Player checks run only when a player gadget exists and is not this gadget. Otherwise
			// AND mode fails if any player check is enabled, and OR mode skips them.
			if (playerGadgetLayoutObject != null && playerGadgetLayoutObject != animeGadgetLayoutObject) {
				if (SrcData.CheckPlayer) {
					DirType playerDirType = animeGadgetLayoutObject.GetTargetDir(playerGadgetLayoutObject);
					if (playerDirType == SrcData.PlayerDir) {
						if (!SrcData.And) return;
					} else if (SrcData.And) return;
				}

				if (SrcData.FaceToFacePlayer) {
					if (animeGadgetLayoutObject.IsFaceToFace(playerGadgetLayoutObject.FaceDir)) {
						if (!SrcData.And) return;
					} else if (SrcData.And) return;
				}

				if (SrcData.HitPlayer) {
					if (animeGadgetLayoutObject.HitPlayer) {
						if (!SrcData.And) return;
					} else if (SrcData.And) return;
				}

				if (SrcData.NearPlayer) {
					if (animeGadgetLayoutObject.IsNear(playerGadgetLayoutObject, SrcData.PlayerSearchCount)) {
						if (!SrcData.And) return;
					} else if (SrcData.And) return;
				}

				if (SrcData.CheckPlayerFaceDir) {
					// With CheckPlayerFaceDirExcept false, the check holds when the player's
					// MoveDir equals PlayerFaceDir. With it true, the check holds when they
					// differ.
					if (SrcData.CheckPlayerFaceDirExcept != (acPlayerEngine.PlayerGadgetLayoutObject.MoveDir == SrcData.PlayerFaceDir)) {
						if (!SrcData.And) return;
					} else if (SrcData.And) return;
				}
			} else if (SrcData.And && (SrcData.CheckPlayer || SrcData.FaceToFacePlayer || SrcData.HitPlayer || SrcData.NearPlayer || SrcData.CheckPlayerFaceDir)) return;

			if (SrcData.UsePercent) {
				if (acPlayerEngine.CheckProbability(SrcData.Percent)) {
					if (!SrcData.And) return;
				} else if (SrcData.And) return;
			}

			if (SrcData.EndAnime) {
				if (animeGadgetLayoutObject.EndAnime) {
					if (!SrcData.And) return;
				} else if (SrcData.And) return;
			}

			// Reached only when no check returned early. In AND mode every enabled check held, so
			// the result is true; in OR mode none held, so it is false.
			IsBranch = SrcData.And;
		}
	}
}
