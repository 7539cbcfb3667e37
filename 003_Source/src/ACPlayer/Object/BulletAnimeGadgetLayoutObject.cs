/*
 * Moves and retires a projectile fired by a gunner gadget. An Initialize overload taking a parent
 * or a location sets up the bullet and resets its per-shot state. Initialize(engine, createIdx)
 * then picks the starting angle, target or velocity for the shot's move type. Each update,
 * UpdateMove steers every type except Fly, and UpdateGadget removes eligible shots once they leave
 * the active camera area. ReleaseFamily reports the bullet's end to the gunner's attack data.
 */
using System;
using ACTKoolData;
using ACTKoolData.Animation;
using ACTKoolData.PlugIn;
using AnimeGadgetParam = ACTKoolData.PlugIn.AnimeGadgetParam;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ACPlayer.Object
{
	public class BulletAnimeGadgetLayoutObject : NonPlayerAnimeGadgetLayoutObject
	{
		/// <summary>
		/// Attack settings shared with the gunner; supplies the shot data, the fan step, the base
		/// angle and the wiper sequence.
		/// </summary>
		private AnimeGadgetLayoutObject.AttackData attackData;
		private AnimeGadgetLayoutObject.TurretData turretData;
		private AnimeGadgetLayoutObject gunnerObject;
		private AnimeGadgetLayoutObject targetObject;
		/// <summary>
		/// Current move type. It starts as the shot's own type, but a homing shot switches to
		/// Turret when its target is lost.
		/// </summary>
		private AnimeGadgetParam.ShotMoveType shotMoveType;
		private bool optionShot;
		/// <summary>
		/// Heading in degrees: 0 is up, 90 right, 180 down and 270 left, as converted by Angle2Vec.
		/// </summary>
		private float angle;
		/// <summary>
		/// Boomerang phase: false while slowing on the way out, true while returning to the gunner.
		/// </summary>
		private bool returnBoomerang;
		/// <summary>
		/// Latches true once the camera test in UpdateGadget passes; off-camera removal is checked
		/// only after that.
		/// </summary>
		private bool cameraActive;

		protected override bool Bomb
		{
			get
			{
				return attackData.ShotData.Bomb;
			}
		}

		public BulletAnimeGadgetLayoutObject()
		{
		}

		/// <summary>
		/// Resets every per-shot field, so a reinitialised bullet starts as Fly with no target,
		/// angle 0 and the boomerang outgoing.
		/// </summary>
		private void InitializeParam(AnimeGadgetLayoutObject.AttackData attackData, AnimeGadgetLayoutObject.TurretData turretData, AnimeGadgetLayoutObject gunnerObject, bool optionShot)
		{
			this.attackData = attackData;
			this.turretData = turretData;
			this.gunnerObject = gunnerObject;
			this.optionShot = optionShot;
			this.targetObject = null;
			this.shotMoveType = AnimeGadgetParam.ShotMoveType.Fly;
			this.angle = 0f;
			this.returnBoomerang = false;
			this.cameraActive = false;
		}

		public void Initialize(AnimeGadgetLayoutObject parent, AnimeGadgetLayoutObject.AttackData attackData, AnimeGadgetLayoutObject.TurretData turretData, bool optionShot)
		{
			Initialize(attackData.ShotData.AnimeGadgetData, parent);
			InitializeParam(attackData, turretData, parent, optionShot);
		}

		public void Initialize(Vector2 location, AnimeGadgetLayoutObject gunnerObject, AnimeGadgetLayoutObject.AttackData attackData, AnimeGadgetLayoutObject.TurretData turretData, bool optionShot)
		{
			AnimeGadgetData animeGadgetData = attackData.ShotData.AnimeGadgetData;
			CanvasLayerObject existParentLayer = gunnerObject.ParentLayer;
			// Layer numbers in the create parameters are 1-based, so Layer 1 selects index 0 of
			// the gunner canvas's layers.
			if (animeGadgetData.CreateParam.UseMyLayer) existParentLayer = existParentLayer.ParentCanvas.CanvasLayerObjects[animeGadgetData.CreateParam.Layer - 1];
			Initialize(location, animeGadgetData, existParentLayer, gunnerObject.FamilyId);
			InitializeParam(attackData, turretData, gunnerObject, optionShot);
		}

		/// <summary>
		/// Spreads CreateCount shots symmetrically around the base angle, one Step apart. With Step
		/// 10 and 3 shots, indices 0, 1 and 2 give 0, -10 and +10. With 2 shots the half-step
		/// offset gives -5 and +5, and with 4 shots indices 2 and 3 give -15 and +15.
		/// </summary>
		private float CalcAngle(AnimeGadgetLayoutObject.AttackData attackData, int total, int idx)
		{
			float offsetAngle;
			if ((total & 0x01) == 0x01) { 
				offsetAngle = 0f;
				idx++;
			} else offsetAngle = attackData.Step / 2f;
			// Integer division pairs the indices: each pair shares a magnitude, and the even index
			// takes the negative side.
			float angle = idx / 2;
			if ((idx & 0x01) == 0) {
				angle = -angle;
				offsetAngle = -offsetAngle;
			}
			return (angle * attackData.Step) + offsetAngle;
		}

		public void Initialize(ACPlayerEngine acPlayerEngine, int createIdx)
		{
			Initialize(acPlayerEngine);

			AnimeGadgetParam.ShotData shotData = attackData.ShotData;
			shotMoveType = shotData.MoveType;
			int randomAngle;
			switch (shotData.MoveType) {
			case AnimeGadgetParam.ShotMoveType.Fly:
				if (shotData.LinkParentDir) SetNewDir(acPlayerEngine, gunnerObject.MoveDir, gunnerObject.FaceDir, true);
				break;
			case AnimeGadgetParam.ShotMoveType.Turret:
				switch (shotData.TurretType) {
				case AnimeGadgetParam.ShotTurretType.Angle: angle = attackData.Angle + CalcAngle(attackData, shotData.CreateCount, createIdx); break;
				case AnimeGadgetParam.ShotTurretType.Wiper:
					angle = attackData.Angle;
					// Advances the wiper so the next shot starts from the following angle.
					attackData.NextWiper();
					break;
				case AnimeGadgetParam.ShotTurretType.Random:
					randomAngle = acPlayerEngine.GetRandomAngle();
					if (shotData.Range != 0f) {
						// For a non-negative random value, this maps it into -Range to Range-1.
						// Example: with Range 30, a value of 75 becomes 75 % 60 - 30 = -15. With
						// Range 0 the raw value is used unchanged.
						randomAngle %= (int)(shotData.Range * 2f);
						randomAngle -= (int)shotData.Range;
					}
					angle = attackData.Angle + randomAngle;
					break;
				}
				break;
			case AnimeGadgetParam.ShotMoveType.Homing:
				targetObject = gunnerObject.GetTargetEnemy(acPlayerEngine, true);
				break;
			case AnimeGadgetParam.ShotMoveType.OppositeHoing:
				targetObject = gunnerObject.GetTargetEnemy(acPlayerEngine, false);
				break;
			case AnimeGadgetParam.ShotMoveType.Boomerang:
				angle = AnimeGadgetLayoutObject.MoveDir2Angle(gunnerObject.MoveDir);
				MoveVec = AnimeGadgetLayoutObject.Angle2Vec(angle) * SrcData.AnimeGadgetData.MoveParam.Move;
				// The gunner becomes the target, so the returning boomerang flies back to the
				// shooter.
				targetObject = gunnerObject;
				returnBoomerang = false;
				break;
			}
		}

		/// <summary>
		/// Outgoing, each axis of MoveVec shrinks toward zero by Reduce and is clamped at zero. For
		/// example, X goes 5, 3, 1, 0 with Reduce 2. Once both axes are zero, the bullet turns
		/// back.
		/// </summary>
		private void MoveBoomerang()
		{
			if (returnBoomerang) {
				Vector2 location = CollisionLocation;
				Vector2 targetLocation = targetObject.CollisionLocation;
				if (targetLocation.X < location.X) {
					MoveVec.X -= AnimeGadgetData.MoveParam.Reduce.X;
					if (MoveVec.X < -AnimeGadgetData.MoveParam.Max.X) MoveVec.X = -AnimeGadgetData.MoveParam.Max.X;
				} else if (targetLocation.X > location.X) {
					MoveVec.X += AnimeGadgetData.MoveParam.Reduce.X;
					if (MoveVec.X > AnimeGadgetData.MoveParam.Max.X) MoveVec.X = AnimeGadgetData.MoveParam.Max.X;
				}
				// Returning, each axis accelerates toward the gunner by Reduce per update, capped
				// at ±Max.
				if (targetLocation.Y < location.Y) {
					MoveVec.Y -= AnimeGadgetData.MoveParam.Reduce.Y;
					if (MoveVec.Y < -AnimeGadgetData.MoveParam.Max.Y) MoveVec.Y = -AnimeGadgetData.MoveParam.Max.Y;
				} else if (targetLocation.Y > location.Y) {
					MoveVec.Y += AnimeGadgetData.MoveParam.Reduce.Y;
					if (MoveVec.Y > AnimeGadgetData.MoveParam.Max.Y) MoveVec.Y = AnimeGadgetData.MoveParam.Max.Y;
				}

				Vector2 size = Size;
				Vector2 targetSize = targetObject.Size;
				// Box overlap test using each object's Size. Touching edges count as a hit, and a
				// hit ends the boomerang.
				if (targetLocation.X + targetSize.X < location.X) return;
				if (location.X + size.X < targetLocation.X) return;
				if (targetLocation.Y + targetSize.Y < location.Y) return;
				if (location.Y + size.Y < targetLocation.Y) return;

				Death = Release = true;
			} else {
				if (0f > MoveVec.X) {
					MoveVec.X += AnimeGadgetData.MoveParam.Reduce.X;
					if (0f < MoveVec.X) MoveVec.X = 0f;
				} else if (0f < MoveVec.X) {
					MoveVec.X -= AnimeGadgetData.MoveParam.Reduce.X;
					if (0f > MoveVec.X) MoveVec.X = 0f;
				}
				if (0f > MoveVec.Y) {
					MoveVec.Y += AnimeGadgetData.MoveParam.Reduce.Y;
					if (0f < MoveVec.Y) MoveVec.Y = 0f;
				} else if (0f < MoveVec.Y) {
					MoveVec.Y -= AnimeGadgetData.MoveParam.Reduce.Y;
					if (0f > MoveVec.Y) MoveVec.Y = 0f;
				}
				if (MoveVec == Vector2.Zero) returnBoomerang = true;
			}
		}

		private bool MoveHoming()
		{
			if (targetObject == null) return false;
			// Homing stops if the target is hidden or lacks program or animation data.
			if (targetObject.ActionProgramData == null || !targetObject.Show) return false;
			if (targetObject.AnimeInfoData == null) return false;

			angle = AnimeGadgetLayoutObject.Target2Angle(CollisionLocation, targetObject.CollisionLocation);
			// Speed grows by 0.02 on every homing update, so the shot accelerates while it tracks
			// the target.
			moveSpeed += 0.02f;

			return true;
		}

		protected override void UpdateMove(ACPlayerEngine acPlayerEngine, TimeSpan elapsedGameTime)
		{
			// Branches on the shot's original type, so a homing shot that fell back to Turret
			// still moves here.
			if (attackData.ShotData.MoveType != AnimeGadgetParam.ShotMoveType.Fly) {
				PlugInData plugInData = acPlayerEngine.CurrentPlugInData;
				// Converts time to frames at 60 per second; 1/30 second gives 2 frames.
				double elapsedFrame = elapsedGameTime.TotalSeconds * 60;
				switch (shotMoveType) {
				case AnimeGadgetParam.ShotMoveType.Homing:
				case AnimeGadgetParam.ShotMoveType.OppositeHoing:
					if (!MoveHoming()) {
						// With the target dropped, the shot keeps flying straight along its last
						// angle as a Turret shot.
						shotMoveType = AnimeGadgetParam.ShotMoveType.Turret;
						targetObject = null;
					}
					MoveVec = Angle2Vec() * AnimeGadgetData.MoveParam.Move;
					break;
				case AnimeGadgetParam.ShotMoveType.Boomerang:
					MoveBoomerang();
					break;
				default: MoveVec = Angle2Vec() * AnimeGadgetData.MoveParam.Move; break;
				}

				float gravity = CalcGravity(acPlayerEngine, elapsedFrame);
				Vector2 move = new Vector2((float)(MoveVec.X * moveSpeed * elapsedFrame), (float)((MoveVec.Y * moveSpeed + gravity) * elapsedFrame));
				// Clamps a single step to one pixel less than a tile. With TileWidth 32, X stays
				// within ±31, so one move spans less than a tile.
				int xMax = plugInData.TileWidth - 1;
				int yMax = plugInData.TileHeight - 1;
				if (xMax < move.X) move.X = xMax;
				else if (-xMax > move.X) move.X = -xMax;
				if (yMax < move.Y) move.Y = yMax;
				else if (-yMax > move.Y) move.Y = -yMax;

				Move(move);
			} else base.UpdateMove(acPlayerEngine, elapsedGameTime);
		}

		protected override void UpdateGadget(ACPlayerEngine acPlayerEngine, TimeSpan elapsedGameTime)
		{
			if (!SrcData.AnimeGadgetData.CreateParam.AlwaysActivity) {
				bool checkCamera = false;
				switch (attackData.ShotData.MoveType) {
				// Only Fly shots and non-straight Turret shots are removed off camera. Other types
				// are never removed here.
				case AnimeGadgetParam.ShotMoveType.Fly: checkCamera = true; break;
				case AnimeGadgetParam.ShotMoveType.Turret: checkCamera = (attackData.ShotData.DirType != AnimeGadgetParam.ShotDirType.Straight); break;
				}

				if (cameraActive) {
					if (checkCamera && !acPlayerEngine.IsCameraActive(CollisionLocation)) {
						Death = true;
						Release = true;
					}
				} else {
					if(!acPlayerEngine.IsCameraActive(CollisionLocation)) {
						Viewport viewport = acPlayerEngine.Viewport;
						// cameraActive stays false only while the first test fails and this
						// viewport-sized test passes.
						if (!acPlayerEngine.IsCameraActive(CollisionLocation, Vector2.Zero, new Vector2(viewport.Width, viewport.Height))) cameraActive = true;
					} else cameraActive = true;
				}
			}

			base.UpdateGadget(acPlayerEngine, elapsedGameTime);
		}

		/// <summary>
		/// The four axis angles are returned exactly. Other angles are rotated by -90 degrees and
		/// normalised to 0–360 before cos and sin. Example: 45 becomes 315, which gives (0.707,
		/// -0.707), up and to the right.
		/// </summary>
		private Vector2 Angle2Vec()
		{
			Vector2 vec = Vector2.Zero;
			if (angle == 0f) {
				vec.Y = -1f;
			} else if (angle == 90f) {
				vec.X = 1f;
			} else if (angle == 180f) {
				vec.Y = 1f;
			} else if (angle == 270f) {
				vec.X = -1f;
			} else {
				float wrkAngle = angle - 90f;
				while (wrkAngle < 0) wrkAngle += 360f;
				while (wrkAngle >= 360f) wrkAngle -= 360f;
				float rAngle = MathHelper.ToRadians(wrkAngle);
				vec.X = (float)Math.Cos(rAngle);
				vec.Y = (float)Math.Sin(rAngle);
			}
			return vec;
		}

		protected override void MoveDir2Vec()
		{
			base.MoveDir2Vec();
			// Keeps the angle in step with the new MoveDir after the base class sets the vector.
			angle = AnimeGadgetLayoutObject.MoveDir2Angle(MoveDir);
		}

		protected override void ReleaseFamily(ACPlayerEngine acPlayerEngine, bool release)
		{
			if (gunnerObject != null) {
				if (!optionShot) {
					if (gunnerObject.FamilyId == FamilyId && !gunnerObject.Death) {
						// Option shots, and gunners that changed family, died or are already being
						// released, are not reported back to the attack data.
						if(!gunnerObject.Release) attackData.ReleaseBullet(turretData);
					}
				}
				// Clearing the gunner prevents a repeat ReleaseBullet if this runs again.
				gunnerObject = null;
			}
			base.ReleaseFamily(acPlayerEngine, release);
		}
	}
}
