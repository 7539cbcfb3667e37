/*
 * Flags with one bit per player, so a set of players fits in one value; All and DontCare are both
 * 0x0F.
 */
using System;

namespace ACTKoolData
{
    /// <summary>
    /// コントローラーの種類です。
    /// </summary>
    [Flags]
    public enum ControllerType
    {
        None = 0x00,
        Player1 = 0x01,
        KeyboardSingle = Player1,
        Player2 = 0x02,
        Player3 = 0x04,
        Player4 = 0x08,
        All = Player1 | Player2 | Player3 | Player4,
        DontCare = All
    }
}
