namespace ACTKoolData
{
    /// <summary>
    /// プラグインの種類です。名前は PlugInData.TypeName と同じです。
    /// </summary>
    public enum PlugInType
    {
        Action,
        Curtain,
        Horizontal,
        Gravity,
        Roll,
        Top2D,
        Hierarchy
    }
}
