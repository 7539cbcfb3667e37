/*
 * One action of an animation, holding its statuses keyed by name. InitializeName gives each status
 * its dictionary key as its name. Initialize stores the action's index and copies the statuses
 * into a list in dictionary enumeration order. Draw interpolates a status frame and hands it to
 * AnimeInfoData together with a base offset.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using ACTKoolData.Animation;

namespace ACTKoolData.PlugIn
{
    public class AnimeActionData : NameData
    {
        private AnimeInfoData animeInfoData;
        private Dictionary<string, StatusData> statusDataDic;
        private List<StatusData> animeStatusDataList;
        private int index;

        public AnimeInfoData AnimeInfoData {
            get { return animeInfoData; } set { animeInfoData = value; }
        }
        public Dictionary<string, StatusData> StatusDataDic {
            get { return statusDataDic; } set { statusDataDic = value; }
        }

        [ContentSerializerIgnore]
        public List<StatusData> AnimeStatusDataList {
            get { return animeStatusDataList; } set { animeStatusDataList = value; }
        }
        [ContentSerializerIgnore]
        public int Index { get { return index; } private set { index = value; } }

        public StatusData GetStatusData(string key)
        {
            return Util.GetData(StatusDataDic, key, true);
        }

        /// <summary>
        /// StatusDataDic must be non-null here; each status receives its own key, not the action's
        /// name.
        /// </summary>
        public override void InitializeName(string name)
        {
            base.InitializeName(name);
            Dictionary<string, StatusData>.Enumerator enumerator = StatusDataDic.GetEnumerator();
            while (enumerator.MoveNext()) enumerator.Current.Value.InitializeName(enumerator.Current.Key);
        }

        /// <summary>
        /// AnimeData.Initialize passes the action's slot in AnimeActionDatas as index. The list is
        /// sized up front to the number of statuses.
        /// </summary>
        public void Initialize(int index)
        {
            Index = index;
            AnimeStatusDataList = new List<StatusData>(StatusDataDic.Count);
            Dictionary<string, StatusData>.Enumerator enumerator = StatusDataDic.GetEnumerator();
            while (enumerator.MoveNext()) AnimeStatusDataList.Add(enumerator.Current.Value);
        }

        public void Draw(SpriteBatch sb, StatusData statusData,
            int frameIdx, TimeSpan time, DrawParam drawParam, float layerDepth)
        {
            // With no AnimeInfoData the call silently draws nothing.
            if (null != AnimeInfoData)
            {
                DrawParam frameDrawParam = statusData.GetDrawParam(frameIdx, time);
                // The base offset is added after interpolation, so it shifts every frame by the
                // same amount.
                frameDrawParam.Offset += AnimeInfoData.DrawBaseOffset;
                AnimeInfoData.Draw(sb, statusData.FrameDatas[frameIdx], frameDrawParam, drawParam, layerDepth);
            }
        }
    }
}
