/*
 * A menu cursor material that keeps its animation statuses keyed by StatusType. It draws one frame
 * of a given status through the inherited TransformDraw. The shorter Draw overload forwards to the
 * longer one with a layer depth of 0.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using ACTKoolData.Animation;

namespace ACTKoolData.Menu
{
    public class CursorData : MenuMaterial
    {
        private Dictionary<StatusType, StatusData> contentStatusDataDic;

        public Dictionary<StatusType, StatusData> ContentStatusDataDic {
            get { return contentStatusDataDic; } set { contentStatusDataDic = value; }
        }

        public void Draw(SpriteBatch sb, StatusData statusData,
            int frameIdx, TimeSpan time, DrawParam drawParam)
        {
            Draw(sb, statusData, frameIdx, time, drawParam, 0f);
        }

        public void Draw(SpriteBatch sb, StatusData statusData,
            int frameIdx, TimeSpan time, DrawParam drawParam, float layerDepth)
        {
            // Nothing is drawn when no status is given or AnimeInfoData.IsDraw is false. Otherwise
            // the frame's interpolated parameters from GetDrawParam are passed alongside the
            // caller's drawParam.
            if (null == statusData || !AnimeInfoData.IsDraw) return;
            TransformDraw(sb, statusData.FrameDatas[frameIdx],
                statusData.GetDrawParam(frameIdx, time), drawParam, layerDepth);
        }
    }
}
