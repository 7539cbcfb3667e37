/*
 * Turret kinds for shots: Angle, Wiper or Random, numbered 0 to 2.
 */
namespace ACTKoolData.PlugIn.AnimeGadgetParam
{
    /// <summary>
    /// 砲台の種類です。
    /// </summary>
    public enum ShotTurretType
    {
        Angle,
        Wiper,
        Random
    }
}
