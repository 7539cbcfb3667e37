/*
 * Direction flags with horizontal in 0x01 and 0x02 and vertical in 0x10 and 0x20, so a diagonal is
 * their OR, e.g. LeftUp is 0x11.
 */
using System;

namespace ACTKoolData
{
    /// <summary>
    /// 方向の種類です。横方向は下位4ビット、縦方向は上位4ビットです。
    /// </summary>
    [Flags]
    public enum DirType
    {
        None = 0x00,
        Left = 0x01,
        Right = 0x02,
        Up = 0x10,
        Down = 0x20,
        LeftUp = Left | Up,
        LeftDown = Left | Down,
        RightUp = Right | Up,
        RightDown = Right | Down
    }
}
