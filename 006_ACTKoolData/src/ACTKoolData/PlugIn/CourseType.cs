/*
 * Course kinds: Line, Curve or CurveLoop, numbered 0 to 2.
 */
namespace ACTKoolData.PlugIn
{
    /// <summary>
    /// コースの種類です。
    /// </summary>
    public enum CourseType
    {
        Line,
        Curve,
        CurveLoop
    }
}
