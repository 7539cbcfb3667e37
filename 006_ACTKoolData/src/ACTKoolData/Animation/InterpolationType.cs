/*
 * Lists the frame interpolation kinds; None is the default value.
 */
namespace ACTKoolData.Animation
{
    /// <summary>
    /// フレーム補間の種類です。
    /// </summary>
    public enum InterpolationType
    {
        None,
        Linear,
        LinearReverse
    }
}
