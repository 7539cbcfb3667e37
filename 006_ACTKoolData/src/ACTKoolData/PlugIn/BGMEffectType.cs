/*
 * Effect codes in the low nibble; value & Mask keeps the effect and drops the timing bits.
 */
namespace ACTKoolData.PlugIn
{
    /// <summary>
    /// BGM効果の種類です。下位4ビットが効果、上位4ビットが時期(BGMEffectLinkType)です。
    /// </summary>
    public enum BGMEffectType : byte
    {
        None = 0x00,
        Stop = 0x01,
        Change = 0x02,
        Mask = 0x0F
    }
}
