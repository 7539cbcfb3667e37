/*
 * Facing directions numbered 0 to 3; None is −1 and Count is 4.
 */
using System;

namespace ACPlayer.Object
{
    /// <summary>
    /// 向きの種類
    /// </summary>
    public enum FaceDirType
    {
        None = -1,
        Right,
        Left,
        Down,
        Up,
        Count,
    }
}
