namespace ACTKoolData
{
    /// <summary>
    /// プラグインの種類です。名前は PlugInData.TypeName と同じです。Action は Gravity(横から見たアクション)の別名です。
    /// </summary>
    public enum PlugInType
    {
        Curtain,
        Horizontal,
        Gravity,
        Action = Gravity,
        Roll,
        Top2D,
        Hierarchy
    }
}
