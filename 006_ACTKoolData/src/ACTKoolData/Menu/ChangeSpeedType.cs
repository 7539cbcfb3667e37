/*
 * Selects one of two cursor speed settings, CutTime (0) or MovingTime (1).
 */
namespace ACTKoolData.Menu
{
    /// <summary>
    /// カーソル移動速度の種類です。
    /// </summary>
    public enum ChangeSpeedType
    {
        CutTime,
        MovingTime
    }
}
