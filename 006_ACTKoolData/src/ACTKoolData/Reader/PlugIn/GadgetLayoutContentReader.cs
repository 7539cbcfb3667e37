using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace ACTKoolData.Reader.PlugIn
{
    using PlugIn = ACTKoolData.PlugIn;

    /// <summary>
    /// 単純な移動物体以外のギミックレイアウト情報のコンテンツリーダー
    /// </summary>
    public partial class GadgetLayoutContentReader : ContentTypeReader<PlugIn.GadgetLayoutData>
    {
    }
}
