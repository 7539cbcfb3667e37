/*
 * Flip flags: Horz is 0x01 and Vert is 0x02, so Both is 0x03 and flips on both axes.
 */
using System;

namespace ACTKoolData
{
    /// <summary>
    /// 反転の種類です。
    /// </summary>
    [Flags]
    public enum ReverseStyle
    {
        None = 0x00,
        Horz = 0x01,
        Vert = 0x02,
        Both = Horz | Vert
    }
}
