namespace ACTKoolData
{
    /// <summary>
    /// プラグインの種類です。名前は PlugInData.TypeName と同じです。Horizontal(横スクロール)と Action は Gravity(横から見たアクション)の別名です。
    /// </summary>
    public enum PlugInType
    {
        Curtain,
        Gravity,
        Horizontal = Gravity,
        Action = Gravity,
        Roll,
        Top2D,
        Hierarchy
    }
}
