/*
 * Flags for what a joint links; Move, Motion and Color combine, e.g. Move | Motion is 0x03.
 */
using System;

namespace ACTKoolData.PlugIn
{
    /// <summary>
    /// 連結の種類です。
    /// </summary>
    [Flags]
    public enum JointType
    {
        None = 0x00,
        Move = 0x01,
        Motion = 0x02,
        Color = 0x04
    }
}
