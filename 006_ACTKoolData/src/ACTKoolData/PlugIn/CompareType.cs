/*
 * Six comparison kinds, Equal through SmallEqual, numbered 0 to 5.
 */
namespace ACTKoolData.PlugIn
{
    /// <summary>
    /// 比較の種類です。
    /// </summary>
    public enum CompareType
    {
        Equal,
        NotEqual,
        Large,
        LargeEqual,
        Small,
        SmallEqual
    }
}
