/*
 * Base classes for drawable player objects, layered as follows: position and size, then source
 * data, then layout visibility, then frame animation, and last course movement with collision
 * handling. LayoutObject reads visibility and starting location from LayoutData at Initialize.
 * AnimeLayoutObject advances a frame index by elapsed time on each Update and plays a frame's
 * sound effect when that frame becomes current, with forward, ping-pong and counted looping.
 * GadgetLayoutObject records PrevLocation, runs the animation, then advances a separate time along
 * course points and interpolates an offset that is added to the course base location. Collision
 * helpers compare rectangle overlaps from center distances and return a push-out vector and the
 * side that was hit.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ACTKoolData;
using Animation = ACTKoolData.Animation;
using PlugIn = ACTKoolData.PlugIn;

namespace ACPlayer.Object
{
	public abstract class DrawObject : UpdateObject
	{
		public virtual Vector2 Location { get; set; }
		public abstract Vector2 Size { get; }

		public virtual void AdjustLocation(ACPlayerEngine acPlayerEngine)
		{
		}
		public virtual void InitLocation(Vector2 location)
		{
			this.Location = location;
		}

		public abstract void UpdateCollision(ACPlayerEngine acPlayerEngine);
		public abstract void Draw(SpriteBatch sb, DrawParam drawParam);
	}

	/// <summary>
	/// Holds the source record the object was built from; the protected constructor plus
	/// Initialize(T) let subclasses assign it after construction.
	/// </summary>
	public abstract class DrawObject<T> : DrawObject
	{
		public T SrcData { get; protected set; }

		protected DrawObject()
		{
		}
		public DrawObject(T srcData)
		{
			SrcData = srcData;
		}

		protected void Initialize(T srcData)
		{
			SrcData = srcData;
		}
	}

	public abstract class LayoutObject<T> : DrawObject<T>
	{
		public bool Show { get; set; }

		protected LayoutObject()
		{
		}
		public LayoutObject(T srcData) : base(srcData)
		{
		}

		/// <summary>
		/// Source data that is not LayoutData leaves the object hidden, and hidden animated objects
		/// skip their Update entirely.
		/// </summary>
		public override void Initialize(ACPlayerEngine acPlayerEngine)
		{
			var layoutData = this.SrcData as LayoutData;
			if (layoutData == null) {
				this.Show = false;
				return;
			}
			this.Show = layoutData.Show;
			this.InitLocation(layoutData.Location);
		}
	}

	public class AfterImageHistoryData
	{
		public Vector2 Location { get; set; }
		public bool Show { get; set; }

		public void Initialize()
		{
			this.Location = Vector2.Zero;
			this.Show = false;
		}
	}

	public abstract class AnimeLayoutObject<T> : LayoutObject<T>
	{
		/// <summary>
		/// Set by InitializeAnime so that the next Update calls ChangeFrame on the current frame
		/// and plays its sound effect.
		/// </summary>
		private bool initFrameIndex;
		private bool frameReverse;
		/// <summary>
		/// Remaining repeats: playback continues while this is zero or more, and each wrap past an
		/// end decrements it, so LoopCount 1 wraps once to 0 and ends on the next wrap at -1.
		/// </summary>
		private int frameLoopCnt;
		public abstract Animation.AnimeInfoData AnimeInfoData { get; }

		public int FrameIndex { get; set; }
		public TimeSpan FrameTime { get; set; }
		private Animation.StatusData statusData;
		public Animation.StatusData StatusData {
			get {
				return this.statusData;
			}
			// Assigning the same object does nothing; a different one restarts playback from frame
			// 0.
			set {
				if (this.statusData == value) return;
				this.statusData = value;
				this.InitializeAnime();
			}
		}
		public Animation.FrameData FrameData {
			get {
				// Null when there is no status or the index is past the last frame.
				if (this.StatusData == null || this.StatusData.FrameDatas.Length <= this.FrameIndex) return null;
				return this.StatusData.FrameDatas[this.FrameIndex];
			}
		}
		public bool EndAnime { get; set; }
		
		public override Vector2 Size {
			get {
				var animeInfoData = this.AnimeInfoData;
				if (animeInfoData == null) return Vector2.Zero;
				return new Vector2(animeInfoData.PatternWidth, animeInfoData.PatternHeight);
			}
		}
		public Vector2 DrawBaseOffset {
			get {
				var animeInfoData = this.AnimeInfoData;
				if (animeInfoData == null) return Vector2.Zero;
				return animeInfoData.DrawBaseOffset;
			}
		}

		protected AnimeLayoutObject()
		{
		}
		public AnimeLayoutObject(T srcData) : base(srcData)
		{
		}

		/// <summary>
		/// Returns early without AnimeInfoData, so any earlier frame state is kept.
		/// </summary>
		protected void InitializeAnime()
		{
			if (this.AnimeInfoData == null) return;
			this.FrameIndex = 0;
			this.FrameTime = TimeSpan.Zero;
			this.frameReverse = false;
			this.frameLoopCnt = this.AnimeInfoData.LoopCount;
			this.EndAnime = false;
			this.initFrameIndex = true;
		}

		/// <summary>
		/// Moves FrameTime forward, or backward while reversed, then loops until the time falls
		/// inside the current frame's window [StartTime, StartTime+Time), stepping frames and
		/// handling the ends; a large elapsed time can step through several frames in one call.
		/// </summary>
		public override void Update(ACPlayerEngine acPlayerEngine, TimeSpan elapsedGameTime)
		{
			if (!this.Show) return;
			if (this.StatusData == null || this.AnimeInfoData == null) return;
			if (this.initFrameIndex) {
				this.ChangeFrame(acPlayerEngine, this.FrameIndex);
				this.initFrameIndex = false;
			}
			var infinityLoop = this.AnimeInfoData.InfinityLoop;
			// Stops advancing once the loop count has gone negative, unless looping forever.
			if (!(infinityLoop || 0 <= this.frameLoopCnt)) return;
			if (!this.StatusData.IsAnime) return;
			if (!this.frameReverse) {
				this.FrameTime += elapsedGameTime;
			} else {
				this.FrameTime -= elapsedGameTime;
			}
			var frameTime = this.FrameTime.TotalSeconds;
			while (true) {
				var frameData = this.StatusData.FrameDatas[this.FrameIndex];
				if (frameData.StartTime <= frameTime && frameTime < frameData.StartTime + frameData.Time) {
					this.FrameTime = TimeSpan.FromSeconds(frameTime);
					break;
				}
				if (this.frameReverse) {
					if (0 == this.FrameIndex) {
						if (!infinityLoop) {
							this.frameLoopCnt--;
							if (0 > this.frameLoopCnt) {
								this.EndAnime = true;
								return;
							}
						}
						this.frameReverse = !this.frameReverse;
						// Reflects the negative time about zero so playback resumes forward, e.g.
						// -0.1 s becomes 0.1 s in frame 0.
						frameTime = -frameTime;
					} else {
						this.ChangeFrame(acPlayerEngine, this.FrameIndex - 1);
					}
				} else {
					if (this.FrameIndex + 1 == this.StatusData.FrameDatas.Length) {
						var frameTimeBorder = frameData.StartTime + frameData.Time;
						if (this.AnimeInfoData.TurnLoop) {
							this.frameReverse = !this.frameReverse;
							// Mirrors the overshoot about the last frame's end: border 1.0 s and
							// time 1.2 s give 0.8 s, now played backward.
							frameTime = frameTimeBorder - (frameTime - frameTimeBorder);
						} else {
							if (!infinityLoop) {
								this.frameLoopCnt--;
								if (0 > this.frameLoopCnt) {
									this.EndAnime = true;
									return;
								}
							}
							// Carries the overshoot into frame 0, e.g. 1.2 s with border 1.0 s
							// becomes 0.2 s.
							frameTime -= frameTimeBorder;
							this.ChangeFrame(acPlayerEngine, 0);
						}
					} else this.ChangeFrame(acPlayerEngine, this.FrameIndex + 1);
				}
			}
		}

		/// <summary>
		/// Every frame step in Update goes through here, so each newly current frame plays its
		/// sound effect if it has one.
		/// </summary>
		private void ChangeFrame(ACPlayerEngine acPlayerEngine, int frameIndex)
		{
			this.FrameIndex = frameIndex;
			var frameData = this.FrameData;
			if (frameData != null && frameData.SEItem != null) acPlayerEngine.PlaySE(frameData.SEItem);
		}

		/// <summary>
		/// Returns a connect point of the current frame in object-local coordinates, or zero when
		/// the index is out of range or there is no frame.
		/// </summary>
		protected Vector2 GetConnectPosition(int connectIdx)
		{
			var frameData = this.FrameData;
			if (frameData != null && 0 <= connectIdx && connectIdx < frameData.ConnectDataList.Count) {
				// Builds the frame transform: move the center to the origin, scale, rotate by
				// degrees, then translate back plus the draw offset.
				var matrix = Matrix.CreateTranslation(new Vector3(-frameData.DrawParam.Center, 0));
				matrix *= Matrix.CreateScale(new Vector3(frameData.DrawParam.Scale, 1));
				matrix *= Matrix.CreateRotationZ(MathHelper.ToRadians(frameData.DrawParam.Rotate));
				matrix *= Matrix.CreateTranslation(new Vector3(frameData.DrawParam.Offset + frameData.DrawParam.Center, 0));
				var size = this.Size;
				var offsetPercent = this.StatusData.GetConnectOffsetPercent(this.FrameIndex, connectIdx, this.FrameTime);
				// Percentages scale the pattern size: 50%, 50% of a 64x32 pattern gives (32,16)
				// before the transform.
				return Vector2.Transform(new Vector2(offsetPercent.X * size.X / 100.0f, offsetPercent.Y * size.Y / 100.0f), matrix);
			} else {
				return Vector2.Zero;
			}
		}
	}

	public abstract class GadgetLayoutObject<T> : AnimeLayoutObject<T>
	{
		/// <summary>
		/// Course playback state, parallel to the animation fields: current point, time on the
		/// course, direction, remaining loops and the interpolated offset.
		/// </summary>
		private int coursePointIndex;
		private TimeSpan courseTime;
		private bool courseReverse;
		private int courseLoopCnt;
		private Vector2 courseOffset;
		public CanvasLayerObject ParentLayer { get; set; }
		protected PlugIn.CourseGadgetLayoutData CourseGadgetData { get; set; }
		/// <summary>
		/// While a course is active, position is the course base plus the interpolated offset, and
		/// writes are ignored.
		/// </summary>
		public override Vector2 Location {
			get {
				if (this.CourseGadgetData == null) return base.Location;
				return this.CourseGadgetData.Location + this.courseOffset;
			}
			set {
				if (this.CourseGadgetData == null) base.Location = value;
			}
		}
		/// <summary>
		/// Scratch buffer of four neighbouring course points, refilled on each curve evaluation and
		/// shared by all instances.
		/// </summary>
		private static readonly Vector2[] CurvePointOffsets = new Vector2[4];
		
		/// <summary>
		/// Captured at the start of each Update, so MoveLocation is the displacement during that
		/// update.
		/// </summary>
		public Vector2 PrevLocation { get; private set; }
		public virtual Vector2 MoveLocation {
			get {
				return this.Location - this.PrevLocation;
			}
		}
		public virtual Vector2 CollisionLocation {
			get {
				return this.Location;
			}
		}

		protected GadgetLayoutObject()
		{
		}
		public GadgetLayoutObject(T srcData, CanvasLayerObject parentLayer)
		{
			this.Initialize(srcData, parentLayer);
		}

		protected void Initialize(T srcData, CanvasLayerObject parentLayer)
		{
			this.Initialize(srcData);
			this.ParentLayer = parentLayer;
		}

		/// <summary>
		/// Starts the course at the point referenced by the source data, matched by reference, and
		/// at that point's start time; otherwise it starts at point 0 from time zero.
		/// </summary>
		public override void Initialize(ACPlayerEngine acPlayerEngine)
		{
			base.Initialize(acPlayerEngine);
			this.courseOffset = Vector2.Zero;
			var gadgetData = this.SrcData as PlugIn.GadgetLayoutData;
			if (gadgetData == null) return;
			this.CourseGadgetData = gadgetData.CourseGadgetLayoutData;
			if (this.CourseGadgetData == null) return;
			this.coursePointIndex = 0;
			if (gadgetData.CoursePointData == null) {
				this.courseTime = TimeSpan.Zero;
			} else {
				var coursePointDatas = this.CourseGadgetData.CoursePointDatas;
				for (int i = 0; i < coursePointDatas.Length; i++) {
					var coursePointData = coursePointDatas[i];
					if (coursePointData == gadgetData.CoursePointData) break;
					this.coursePointIndex++;
				}
				this.courseTime = TimeSpan.FromSeconds(gadgetData.CoursePointData.StartTime);
			}
			this.courseReverse = false;
			this.courseLoopCnt = this.CourseGadgetData.LoopCount;
			var coursePoint = this.CourseGadgetData.CoursePointDatas[this.coursePointIndex];
			this.courseOffset = coursePoint.Offset;
			if (this.CourseGadgetData.MemoryItem != null) this.CourseGadgetData.MemoryItem.Value = coursePoint.ChangeMemoryValue;
		}
		public override void InitLocation(Vector2 location)
		{
			base.InitLocation(location);
			this.PrevLocation = Location;
		}

		public override void Update(ACPlayerEngine acPlayerEngine, TimeSpan elapsedGameTime)
		{
			if (!this.Show) return;
			this.PrevLocation = this.Location;
			base.Update(acPlayerEngine, elapsedGameTime);
			if (this.CourseGadgetData == null) return;
			// Course movement pauses while a fade-out wipe runs, although the animation still
			// advances.
			if (acPlayerEngine.Wiper.Wipe && acPlayerEngine.Wiper.WipeType == WipeType.FadeOut) return;

			var infinityLoop = this.CourseGadgetData.InfinityLoop;
			if (!this.courseReverse) {
				this.courseTime += elapsedGameTime;
			} else {
				this.courseTime -= elapsedGameTime;
			}
			var courseTime = this.courseTime.TotalSeconds;
			PlugIn.CoursePointData coursePointData;
			// Same window search as the animation loop, but over course points; going forward,
			// each point entered writes its value to the memory item, and going backward each
			// point left does so.
			while (true) {
				coursePointData = this.CourseGadgetData.CoursePointDatas[this.coursePointIndex];
				if (coursePointData.StartTime <= courseTime && courseTime < coursePointData.StartTime + coursePointData.Time) {
					this.courseTime = TimeSpan.FromSeconds(courseTime);
					break;
				}
				if (this.courseReverse) {
					if (this.CourseGadgetData.MemoryItem != null) this.CourseGadgetData.MemoryItem.Value = coursePointData.ChangeMemoryValue;
					if (0 == this.coursePointIndex) {
						if (!infinityLoop) {
							this.courseLoopCnt--;
							if (0 > this.courseLoopCnt) {
								var offset = this.CourseGadgetData.Location + coursePointData.Offset;
								// Cleared before assigning Location because the setter only stores
								// while no course is active; the object then stays where the
								// course ended.
								this.CourseGadgetData = null;
								this.Location = offset;
								return;
							}
						}
						this.courseReverse = !this.courseReverse;
						courseTime = -courseTime;
					} else {
						this.coursePointIndex--;
					}
				} else {
					// Without Loop the last point is only an endpoint, so the end is reached one
					// segment early; with Loop the last point's segment runs back toward point 0.
					if (this.coursePointIndex + 1 == this.CourseGadgetData.CoursePointDatas.Length || (!this.CourseGadgetData.Loop && this.coursePointIndex + 2 == this.CourseGadgetData.CoursePointDatas.Length)) {
						var courseTimeBorder = coursePointData.StartTime + coursePointData.Time;
						if (this.CourseGadgetData.TurnLoop) {
							this.courseReverse = !this.courseReverse;
							courseTime =  courseTimeBorder - (courseTime - courseTimeBorder);
						} else {
							if (!infinityLoop) {
								this.courseLoopCnt--;
								if (0 > this.courseLoopCnt) {
									// On the final end, the object snaps to the last point and
									// applies that point's memory value.
									coursePointData = this.CourseGadgetData.CoursePointDatas[this.CourseGadgetData.CoursePointDatas.Length - 1];
									if (this.CourseGadgetData.MemoryItem != null) this.CourseGadgetData.MemoryItem.Value = coursePointData.ChangeMemoryValue;
									var offset = this.CourseGadgetData.Location + coursePointData.Offset;
									this.CourseGadgetData = null;
									this.Location = offset;
									return;
								}
							}
							courseTime -= courseTimeBorder;
							this.coursePointIndex = 0;
						}
					} else this.coursePointIndex++;
					if (!this.courseReverse) {
						if (this.CourseGadgetData.MemoryItem != null) this.CourseGadgetData.MemoryItem.Value = this.CourseGadgetData.CoursePointDatas[this.coursePointIndex].ChangeMemoryValue;
					}
				}
			}
			// Fraction through the current segment: 0 at its start, approaching 1 at its end.
			var percent = ((float)courseTime - coursePointData.StartTime) / coursePointData.Time;
			switch (this.CourseGadgetData.CourseType) {
			case PlugIn.CourseType.Line: {
				var nextCoursePointIndex = this.coursePointIndex + 1;
				// Line courses interpolate toward the next point, wrapping to point 0 after the
				// last.
				if (this.CourseGadgetData.CoursePointDatas.Length <= nextCoursePointIndex) nextCoursePointIndex = 0;
				var nextCoursePoint = this.CourseGadgetData.CoursePointDatas[nextCoursePointIndex];
				this.courseOffset.X = coursePointData.Offset.X + (nextCoursePoint.Offset.X - coursePointData.Offset.X) * percent;
				this.courseOffset.Y = coursePointData.Offset.Y + (nextCoursePoint.Offset.Y - coursePointData.Offset.Y) * percent;
				break;
			}
			case PlugIn.CourseType.Curve:
			case PlugIn.CourseType.CurveLoop: {
				// Gathers points index-1 through index+2 with wraparound; with 5 points and index
				// 0 they are 4, 0, 1, 2.
				var offsetIdx = this.coursePointIndex - 1;
				for (int i = 0; i < CurvePointOffsets.Length; i++) {
					if (0 <= offsetIdx) {
						if (this.CourseGadgetData.CoursePointDatas.Length <= offsetIdx) offsetIdx -= this.CourseGadgetData.CoursePointDatas.Length;
					} else offsetIdx += this.CourseGadgetData.CoursePointDatas.Length;
					CurvePointOffsets[i] = this.CourseGadgetData.CoursePointDatas[offsetIdx].Offset;
					offsetIdx++;
				}
				// The fraction becomes a whole step from 0 to 99.
				this.courseOffset = SplineHelper.GetOffset((int)(percent * 100), CurvePointOffsets);
				break;
			}
			default:
				break;
			}
		}

		/// <summary>
		/// 奥行きの入れ替え計算を行います。
		/// 計算結果は0～1の範囲で、0が手前、1が奥です。
		/// </summary>
		protected float CalcLayerDepth(Vector2 offset, int viewHeight)
		{
			// With viewHeight 100, minDepth is 0.015 and the range is 0.97, so a collision Y 50
			// below the view top gives 0.5, below the view gives 0.985, and above it stays 0.015.
			var minDepth = 1.5f / viewHeight;
			var depthRange = (viewHeight - 3f) / viewHeight;
			if (-offset.Y + viewHeight < this.CollisionLocation.Y) return minDepth + depthRange;
			var depth = minDepth;
			if (this.CollisionLocation.Y >= -offset.Y) depth += (CollisionLocation.Y + offset.Y) / viewHeight * depthRange;
			return depth;
		}

		/// <summary>
		/// 当たり判定の矩形情報を取得します。
		/// </summary>
		/// <param name="collisionData">当たり判定のサイズが入った情報</param>
		public Vector4 GetCollisionRect(Animation.CollisionData collisionData)
		{
			return collisionData.GetCollisionRect(this.CollisionLocation, this.AnimeInfoData);
		}
		private PlugIn.WallStyle RecoverToWallStyle(Vector2 recover)
		{
			if (recover.Y < 0) return PlugIn.WallStyle.Floor;
			if (recover.Y > 0) return PlugIn.WallStyle.Ceil;
			if (recover.X < 0) return PlugIn.WallStyle.Left;
			return PlugIn.WallStyle.Right;
		}
		/// <summary>
		/// 押出し処理まで行う当たり判定を行います。
		/// </summary>
		protected PlugIn.WallStyle CheckCollision(Vector4 checkVec1, Vector4 checkVec2, Vector2 approach, out Vector2 recover, bool rideCheck, bool includeBorder)
		{
			// A move of at most one unit per axis needs only one overlap test.
			if (Math.Abs(approach.X) <= 1 && Math.Abs(approach.Y) <= 1) {
				if (this.CheckCollision(checkVec1, checkVec2, out recover, rideCheck, includeBorder)) return RecoverToWallStyle(recover);
				return PlugIn.WallStyle.None;
			}
			// Otherwise the end position must overlap; the move is then replayed from the start
			// position in max+1 steps, each shifted by the push-out gathered so far, and the
			// push-outs are summed.
			if (!this.CheckCollision(checkVec1, checkVec2, out recover, rideCheck, includeBorder)) return PlugIn.WallStyle.None;
			var max = (int)Math.Max(Math.Abs(approach.X), Math.Abs(approach.Y));
			var vec = new Vector2(checkVec1.X - approach.X, checkVec1.Y - approach.Y);
			checkVec1.X -= approach.X;
			checkVec1.Y -= approach.Y;
			recover = Vector2.Zero;
			for (int i = 0; i <= max; i++) {
				var x = approach.X * i / max + recover.X;
				var y = approach.Y * i / max + recover.Y;
				checkVec1.X = x + vec.X;
				checkVec1.Y = y + vec.Y;
				Vector2 r;
				if (this.CheckCollision(checkVec1, checkVec2, out r, false, includeBorder)) recover += r;
			}
			return RecoverToWallStyle(recover);
		}
		/// <summary>
		/// 押出し処理まで行う当たり判定を行います。
		/// </summary>
		private bool CheckCollision(Vector4 checkVec1, Vector4 checkVec2, out Vector2 recover, bool rideCheck, bool includeBorder)
		{
			// Rectangles are X,Y with Z width and W height; each overlap is the sum of the half
			// sizes minus the center distance.
			recover = Vector2.Zero;

			var hLen = checkVec2.X + checkVec2.Z / 2 - (checkVec1.X + checkVec1.Z / 2);
			// E.g. (0,0,10,10) against (8,0,10,10): hLen 8, hSabun 2, vSabun 10, so the result is
			// a horizontal push of -3 (Left).
			var hSabun = checkVec1.Z / 2 + checkVec2.Z / 2 - Math.Abs(hLen);
			if (hSabun < 0 || (!includeBorder && hSabun == 0)) return false;
			var vLen = checkVec2.Y + checkVec2.W / 2 - (checkVec1.Y + checkVec1.W / 2);
			var vSabun = checkVec1.W / 2 + checkVec2.W / 2 - Math.Abs(vLen);
			if (vSabun < 0 || (!includeBorder && vSabun == 0)) {
				// With rideCheck, a vertical gap of up to 3 still counts, treated as a small
				// overlap so the object is pushed onto the surface.
				if (rideCheck && -3 <= vSabun) vSabun = -vSabun;
				else return false;
			}

			// Pushes out along the axis with the smaller overlap, one unit past contact.
			if (vSabun < hSabun) {
				if (0 <= vLen) recover.Y = -(vSabun + 1);
				else recover.Y = vSabun + 1;
			} else {
				if (0 <= hLen) recover.X = -(hSabun + 1);
				else recover.X = hSabun + 1;
			}
			return true;
		}
		/// <summary>
		/// 押出し処理まで行う当たり判定を行います。
		/// </summary>
		protected PlugIn.WallStyle CheckCollision(Vector4 checkVec1, Vector4 checkVec2)
		{
			Vector2 recover;
			if (this.CheckCollision(checkVec1, checkVec2, out recover, false, true)) return RecoverToWallStyle(recover);
			return PlugIn.WallStyle.None;
		}

		protected void Remove()
		{
			// Without a parent layer this does nothing.
			if (this.ParentLayer != null) this.ParentLayer.RemoveDrawObject(this);
		}

		/// <summary>
		/// Lagrange cubic weights for four points at parameters -1, 0, 1, 2, sampled in 100 steps
		/// between the second and third points and built on first use; at step 0 the weights are 0,
		/// 1, 0, 0, so the curve passes through the second point.
		/// </summary>
		private static class SplineHelper
		{
			private static readonly int SplineDivideCount = 100;
			private static readonly int MaxSplineCoefficent = (4 + SplineDivideCount) * 4;
			private static float[] coefficent;
			public static float[] Coefficent {
				get {
					if (coefficent == null) {
						coefficent = new float[MaxSplineCoefficent];
						var div3 = SplineDivideCount * SplineDivideCount * SplineDivideCount;
						int idx = 0;
						for (int i = 0; i < SplineDivideCount; i++) {
							coefficent[idx++] = -i * (i - SplineDivideCount) * (i - SplineDivideCount * 2) / (6f * div3);
							coefficent[idx++] = (i + SplineDivideCount) * (i - SplineDivideCount) * (i - SplineDivideCount * 2) / (2f * div3);
							coefficent[idx++] = -(i + SplineDivideCount) * i * (i - SplineDivideCount * 2) / (2f * div3);
							coefficent[idx++] = (i + SplineDivideCount) * i * (i - SplineDivideCount) / (6f * div3);
						}
					}
					return coefficent;
				}
			}

			public static float GetValue(int divIdx, float f0, float f1, float f2, float f3)
			{
				// Step indices past the table clamp to the last step.
				if (SplineDivideCount <= divIdx) divIdx = SplineDivideCount - 1;
				var coeffIdx = divIdx * 4;
				return Coefficent[coeffIdx] * f0 + Coefficent[coeffIdx + 1] * f1 + Coefficent[coeffIdx + 2] * f2 + Coefficent[coeffIdx + 3] * f3;
			}

			public static Vector2 GetOffset(int divIdx, Vector2[] offsets)
			{
				return new Vector2(
					GetValue(divIdx, offsets[0].X, offsets[1].X, offsets[2].X, offsets[3].X),
					GetValue(divIdx, offsets[0].Y, offsets[1].Y, offsets[2].Y, offsets[3].Y));
			}
		}
	}
}
