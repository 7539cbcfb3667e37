using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using KoolData = ACTKoolData;
using Animation = ACTKoolData.Animation;

namespace ACTKoolData.PlugIn
{
    /// <summary>
    /// アニメーション型のギミック
    /// </summary>
    public class AnimeGadgetLayoutData : GadgetLayoutData
    {
        /// <summary>
        /// ギミックのアニメデータ
        /// </summary>
        [ContentSerializerIgnore]
        public AnimeGadgetData AnimeGadgetData { get; set; }

        /// <summary>
        /// 動き処理データ名称
        /// </summary>
        public string ActionProgramName { get; set; }

        /// <summary>
        /// 動き処理データ
        /// </summary>
        [ContentSerializerIgnore]
        public ActionProgramData ActionProgramData { get; set; }

        /// <summary>
        /// アクションの前に登場演出を行うかどうか
        /// </summary>
        [ContentSerializerIgnore]
        public bool Direct { get; set; }

        /// <summary>
        /// AnimeGadgetLayoutDataのデフォルトコンストラクタ
        /// </summary>
        public AnimeGadgetLayoutData()
        { }

        /// <summary>
        /// AnimeGadgetLayoutDataのコンストラクタ
        /// </summary>
        /// <param name="location">配置場所</param>
        /// <param name="animeGadgetData">動き処理を行うギミックのアニメデータ</param>
        public AnimeGadgetLayoutData(Vector2 location, AnimeGadgetData animeGadgetData)
        {
            // Initialize reads animeGadgetData.CreateParam, so a null argument throws here. Only
            // this path sets Direct to true; an instance made by the default constructor keeps
            // Direct false and ActionProgramData null, since neither property is serialized.
            Initialize(location, animeGadgetData);
        }

        /// <summary>
        /// 値の初期化
        /// </summary>
        /// <param name="location">配置場所</param>
        /// <param name="animeGadgetData">動き処理を行うギミックのアニメデータ</param>
        public void Initialize(Vector2 location, AnimeGadgetData animeGadgetData)
        {
            //表示位置
            Location = location;
            //ギミックのアニメデータ
            AnimeGadgetData = animeGadgetData;
            //動き処理
            ActionProgramData = this.AnimeGadgetData.CreateParam.ActionProgramData;
            //登場演出(有効)
            Direct = true;
        }
    }
}
