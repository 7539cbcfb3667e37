/*
 * Acts as a camera that follows a watched animation object and keeps its view inside a rectangular
 * range. The range is given in screen units, and Initialize scales it to pixels by the viewport
 * size. Initialize also picks the object to follow, either the engine's player object or a match
 * from the parent layer's object lists. The stored base location is the camera's center: Watch
 * copies the target's location into it, and the Location getter turns it into a clamped top-left
 * corner.
 */
using ACTKoolData.Animation;
using ACTKoolData.PlugIn;
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ACPlayer.Object
{
    public class CameraGadgetLayoutObject : GadgetLayoutObject<CameraGadgetLayoutData>
    {
        /// <summary>
        /// カメラが移動出来る範囲
        /// </summary>
        private Rectangle range;

        /// <summary>
        /// Viewport size in pixels, read in Initialize.
        /// </summary>
        private int cameraWidth;
        private int cameraHeight;

        /// <summary>
        /// Half a viewport, negated, which turns a center point into a top-left corner; the
        /// division is done on integers, so an odd width such as 801 gives -400.
        /// </summary>
        private Vector2 offset;

        private AnimeGadgetLayoutObject watchGadgetLayoutObject = null;
        /// <summary>
        /// The object whose Location becomes the camera center; it stays null if Initialize finds
        /// no match.
        /// </summary>
        public AnimeGadgetLayoutObject WatchGadgetLayoutObject
        {
            get
            {
                return watchGadgetLayoutObject;
            }

            set
            {
                watchGadgetLayoutObject = value;
            }
        }



        public override AnimeInfoData AnimeInfoData { get { throw new NotImplementedException(); } }

        public override Vector2 Location
        {
            get
            {
                // Returns the clamped top-left corner of the view. With an 800x600 viewport and
                // range (0,0,2400,1200), a center of (100,1000) gives (-300,700), which clamps to
                // (0,600). When the range is smaller than the viewport on an axis, the left or top
                // edge wins.
                var location = base.Location + offset;

                if (location.X < range.Left)
                    location.X = range.Left;
                else if (range.Right < location.X + cameraWidth)
                    location.X = range.Right - cameraWidth;

                if (location.Y < range.Top)
                    location.Y = range.Top;
                else if (range.Bottom < location.Y + cameraHeight)
                    location.Y = range.Bottom - cameraHeight;

                return location;
            }
            set
            {
                // Stores the center without clamping, so reading Location back returns the offset
                // and clamped value, not the value that was set.
                base.Location = value;
            }
        }



        public CameraGadgetLayoutObject(CameraGadgetLayoutData srcData, CanvasLayerObject parent)
            : base(srcData, parent)
        {
            range = SrcData.Range;
        }

        /// <summary>
        /// Builds a camera without layout data; the range is still given in screen units because
        /// Initialize scales it.
        /// </summary>
        public CameraGadgetLayoutObject(AnimeGadgetLayoutObject watchGadgetLayoutObject, Rectangle range, CanvasLayerObject parent)
            : base(null, parent)
        {
            WatchGadgetLayoutObject = watchGadgetLayoutObject;
            this.range = range;
        }

        public override void Initialize(ACPlayerEngine acPlayerEngine)
        {
            base.Initialize(acPlayerEngine);

            cameraWidth = acPlayerEngine.Viewport.Width;
            cameraHeight = acPlayerEngine.Viewport.Height;
            // Scales the range from screens to pixels, so (0,0,3,2) with an 800x600 viewport
            // becomes (0,0,2400,1200); every Initialize call multiplies again.
            range.X *= cameraWidth;
            range.Y *= cameraHeight;
            range.Width *= cameraWidth;
            range.Height *= cameraHeight;

            offset = new Vector2(-cameraWidth / 2, -cameraHeight / 2);

            if (SrcData == null)
            {
                // Without layout data, the center starts at half a viewport, so the unclamped
                // top-left is (0,0).
                Location = -offset;
            }
            else if (SrcData.WatchGadgetLayoutData != null)
            {
                // The player object is preferred when its anime gadget data equals the watched
                // layout's. Otherwise the parent layer is searched for an object with the same
                // layout data, first in the pending-add list and then in the update list.
                if (acPlayerEngine.PlayerGadgetLayoutObject != null && acPlayerEngine.PlayerGadgetLayoutObject.SrcData.AnimeGadgetData == (SrcData.WatchGadgetLayoutData as AnimeGadgetLayoutData).AnimeGadgetData)
                    WatchGadgetLayoutObject = acPlayerEngine.PlayerGadgetLayoutObject;
                else
                {
                    foreach (var drawObject in ParentLayer.AddObjectList)
                    {
                        var animeGadgetLayoutObject = drawObject as AnimeGadgetLayoutObject;

                        if (animeGadgetLayoutObject != null && animeGadgetLayoutObject.SrcData == SrcData.WatchGadgetLayoutData)
                        {
                            WatchGadgetLayoutObject = animeGadgetLayoutObject;
                            break;
                        }
                    }

                    if (WatchGadgetLayoutObject == null)
                    {
                        foreach (var drawObject in ParentLayer.UpdateObjectList)
                        {
                            var animeGadgetLayoutObject = drawObject as AnimeGadgetLayoutObject;

                            if (animeGadgetLayoutObject != null && animeGadgetLayoutObject.SrcData == SrcData.WatchGadgetLayoutData)
                            {
                                WatchGadgetLayoutObject = animeGadgetLayoutObject;
                                break;
                            }
                        }
                    }
                }
            }

            // Snaps to the target once during setup, unless course data is set.
            if (CourseGadgetData == null && WatchGadgetLayoutObject != null)
                Watch(acPlayerEngine);
        }

        public override void Update(ACPlayerEngine acPlayerEngine, TimeSpan elapsedGameTime)
        {
            base.Update(acPlayerEngine, elapsedGameTime);

            // Follows the target every frame, but only when neither this object's course data nor
            // the layout's course layout data is set.
            if (CourseGadgetData == null && WatchGadgetLayoutObject != null && !(SrcData != null && SrcData.CourseGadgetLayoutData != null))
                Watch(acPlayerEngine);
        }

        public override void UpdateCollision(ACPlayerEngine acPlayerEngine) { throw new NotImplementedException(); }

        /// <summary>
        /// Draws nothing; the camera only supplies a view position.
        /// </summary>
        public override void Draw(SpriteBatch sb, ACTKoolData.DrawParam drawParam) { }



        /// <summary>
        /// The target's location becomes the camera center; the offset and clamping apply only when
        /// Location is read.
        /// </summary>
        private void Watch(ACPlayerEngine acPlayerEngine)
        {
            Location = WatchGadgetLayoutObject.Location;
        }
    }
}
