/*
 * The top level of an animation, holding its actions keyed by name. InitializeName names each
 * action after its key, and that call in turn names the action's statuses. Initialize then builds
 * AnimeActionDatas and initializes each action with its position in that array.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using ACTKoolData.Animation;
using ACTKoolData.PlugIn;

namespace ACTKoolData.PlugIn
{
    public class AnimeData : NameData
    {
        private Dictionary<string, AnimeActionData> actionDataDic;
        private AnimeActionData[] animeActionDatas;

        public Dictionary<string, AnimeActionData> ActionDataDic {
            get { return actionDataDic; } set { actionDataDic = value; }
        }
        [ContentSerializerIgnore]
        public AnimeActionData[] AnimeActionDatas {
            get { return animeActionDatas; } set { animeActionDatas = value; }
        }

        public override void InitializeName(string name)
        {
            base.InitializeName(name);
            Dictionary<string, AnimeActionData>.Enumerator enumerator = ActionDataDic.GetEnumerator();
            while (enumerator.MoveNext()) enumerator.Current.Value.InitializeName(enumerator.Current.Key);
        }

        public void Initialize()
        {
            // The array is filled in dictionary enumeration order, so AnimeActionDatas[i].Index
            // equals i for every action.
            AnimeActionDatas = new AnimeActionData[ActionDataDic.Count];

            Dictionary<string, AnimeActionData>.Enumerator enumerator = ActionDataDic.GetEnumerator();
            int idx = 0;
            while (enumerator.MoveNext()) {
                AnimeActionDatas[idx] = enumerator.Current.Value;
                // Each action builds its own status list here as part of the same pass.
                enumerator.Current.Value.Initialize(idx);
                idx++;
            }
        }

        public AnimeActionData GetActionData(string key)
        {
            return Util.GetData(ActionDataDic, key, true);
        }
    }
}
