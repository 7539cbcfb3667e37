/*
 * Holds one animation status as an array of frames and works out the draw parameters for a given
 * frame at a given time. GetDrawParam, GetDrawOffset and GetConnectOffsetPercent share one scheme.
 * Each takes frame frameIdx. If that frame's InterpolationType is not None, each blends toward the
 * following frame by ratio = (time in seconds − StartTime) / Time. The last frame blends back
 * toward frame 0. FrameDatas is excluded from content serialization, so it must be assigned before
 * any of these members run.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using ACTKoolData.Animation;

namespace ACTKoolData.Animation
{
    public class StatusData : NameData
    {
        private List<FrameData> contentFrameDataList;
        private FrameData[] frameDatas;

        public List<FrameData> ContentFrameDataList {
            get { return contentFrameDataList; } set { contentFrameDataList = value; }
        }
        [ContentSerializerIgnore]
        public FrameData[] FrameDatas {
            get { return frameDatas; } set { frameDatas = value; }
        }

        /// <summary>
        /// True as soon as any frame has a Time above zero; an empty FrameDatas gives false.
        /// </summary>
        public bool IsAnime {
            get {
                foreach(FrameData frameData in FrameDatas){
                    if (frameData.Time > 0f) return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Starts from ProjectData.FrameDrawParam, overwrites it with the frame's own parameters,
        /// then moves each value part of the way toward the next frame. For example, with StartTime
        /// 1.0, Time 0.5 and time 1.25 s the ratio is 0.5, so an Offset.X going from 10 to 20 comes
        /// out as 15.
        /// </summary>
        public DrawParam GetDrawParam(int frameIdx, TimeSpan time)
        {
            DrawParam drawParam = ProjectData.FrameDrawParam;

            if(frameIdx < FrameDatas.Length){
                FrameData frameData = FrameDatas[frameIdx];
                frameData.DrawParam.CopyTo(drawParam);
                if(InterpolationType.None != frameData.InterpolationType){
                    int nextFrameIdx = frameIdx + 1;
                    // Wrapping to frame 0 lets the last frame interpolate back toward the first,
                    // so a looping status has no jump at the seam.
                    if(FrameDatas.Length <= nextFrameIdx) nextFrameIdx = 0;
                    DrawParam nextDrawParam = FrameDatas[nextFrameIdx].DrawParam;
                    // A zero Time would divide by zero, so the ratio is forced to 0 and the frame
                    // keeps its own values.
                    float ratio = ( 0f == frameData.Time ) ? 0f :
                        ((float)time.TotalSeconds - frameData.StartTime) / frameData.Time;
                    drawParam.Offset.X += (nextDrawParam.Offset.X - drawParam.Offset.X) * ratio;
                    drawParam.Offset.Y += (nextDrawParam.Offset.Y - drawParam.Offset.Y) * ratio;
                    drawParam.Center.X += (nextDrawParam.Center.X - drawParam.Center.X) * ratio;
                    drawParam.Center.Y += (nextDrawParam.Center.Y - drawParam.Center.Y) * ratio;
                    drawParam.Scale.X += (nextDrawParam.Scale.X - drawParam.Scale.X) * ratio;
                    drawParam.Scale.Y += (nextDrawParam.Scale.Y - drawParam.Scale.Y) * ratio;
                    float offset = nextDrawParam.Rotate - drawParam.Rotate;
                    // Skipping equal angles keeps LinearReverse from turning a zero change into a
                    // full −360 turn.
                    if (0f != offset) {
                        // Adding 360 makes plain interpolation always turn forward: from 350 to 10
                        // the change is −340 + 360 = 20, passing through 360. LinearReverse then
                        // subtracts 360 so the turn always goes backward: 20 becomes −340, and
                        // from 10 to 350 it becomes −20.
                        if (nextDrawParam.Rotate < drawParam.Rotate) offset += 360f;
                        if (InterpolationType.LinearReverse ==
                                frameData.InterpolationType) offset -= 360f;
                        drawParam.Rotate += offset * ratio;
                    }
                    drawParam.Color = Color.Lerp(drawParam.Color, nextDrawParam.Color, ratio);
                }
            }else {
                // An index past the last frame gives Initialize's values in place of frame data,
                // rather than throwing.
                drawParam.Initialize();
            }

            return drawParam;
        }

        /// <summary>
        /// Same blending as GetDrawParam, but only for Offset. There is no range check, so an
        /// out-of-range frameIdx throws. Vector2 is a struct, so the frame's stored offset is not
        /// changed.
        /// </summary>
        public Vector2 GetDrawOffset(int frameIdx, TimeSpan time)
        {
            FrameData frameData = FrameDatas[frameIdx];
            Vector2 offset = frameData.DrawParam.Offset;

            if (InterpolationType.None != frameData.InterpolationType){
                int nextFrameIdx = frameIdx + 1;
                if (FrameDatas.Length <= nextFrameIdx) nextFrameIdx = 0;
                DrawParam nextDrawParam = FrameDatas[nextFrameIdx].DrawParam;
                float ratio = (0f == frameData.Time) ? 0f :
                    ((float)time.TotalSeconds - frameData.StartTime) / frameData.Time;
                offset.X += (nextDrawParam.Offset.X - offset.X) * ratio;
                offset.Y += (nextDrawParam.Offset.Y - offset.Y) * ratio;
            }

            return offset;
        }

        public Vector2 GetConnectOffsetPercent(int frameIdx, int connectIdx, TimeSpan time)
        {
            FrameData frameData = FrameDatas[frameIdx];
            Vector2 offsetPercent = frameData.ConnectDataList[connectIdx].OffsetPercent;

            // Here a Time of zero or less skips blending altogether. The next frame's
            // ConnectDataList must also hold an entry at connectIdx.
            if (InterpolationType.None != frameData.InterpolationType && 0f < frameData.Time){
                int nextFrameIdx = frameIdx + 1;
                if (FrameDatas.Length <= nextFrameIdx) nextFrameIdx = 0;
                Vector2 nextOffsetPercent = FrameDatas[nextFrameIdx].
                    ConnectDataList[connectIdx].OffsetPercent;
                float ratio = ((float)time.TotalSeconds - frameData.StartTime) / frameData.Time;
                offsetPercent.X += (nextOffsetPercent.X - offsetPercent.X) * ratio;
                offsetPercent.Y += (nextOffsetPercent.Y - offsetPercent.Y) * ratio;
            }

            return offsetPercent;
        }
    }
}
