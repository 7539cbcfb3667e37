using System;

namespace ACTKoolData.PlugIn
{
    /// <summary>
    /// 壁の種類です。Floor は Top、Ceil は Bottom の別名です。
    /// </summary>
    [Flags]
    public enum WallStyle
    {
        None = 0x00,
        Top = 0x01,
        Floor = Top,
        Bottom = 0x02,
        Ceil = Bottom,
        Left = 0x04,
        Right = 0x08
    }
}
