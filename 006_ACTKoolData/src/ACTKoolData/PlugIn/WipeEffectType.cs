/*
 * Wipe choices. None is 0, the value of an unset field.
 */
namespace ACTKoolData.PlugIn
{
    /// <summary>
    /// ワイプ効果の種類です。
    /// </summary>
    public enum WipeEffectType
    {
        None,
        Black,
        White
    }
}
