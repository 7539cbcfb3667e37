/*
 * Flag values for controller buttons, one bit each from 0x0001 to 0x4000, so any set of held
 * buttons fits in one int.
 */
using System;

namespace ACTKoolData
{
    /// <summary>
    /// ボタンの種類です。Nothing は None、Top は Up、Bottom は Down の別名です。
    /// </summary>
    [Flags]
    public enum ButtonType
    {
        None = 0x0000,
        Nothing = None,
        Up = 0x0001,
        Top = Up,
        Down = 0x0002,
        Bottom = Down,
        Left = 0x0004,
        Right = 0x0008,
        ButtonA = 0x0010,
        ButtonB = 0x0020,
        ButtonX = 0x0040,
        ButtonY = 0x0080,
        ButtonL = 0x0100,
        ButtonR = 0x0200,
        ButtonZL = 0x0400,
        ButtonZR = 0x0800,
        ButtonStart = 0x1000,
        ButtonSelect = 0x2000,
        Stick_Left = Up | Down | Left | Right,
        Stick_Right = 0x4000,
        Stick = Stick_Left | Stick_Right,
        /// <summary>
        /// Mask covers ButtonA through ButtonSelect (0x0010 to 0x2000); together with Stick
        /// (0x400F), All comes to 0x7FFF.
        /// </summary>
        Mask = 0x3FF0,
        All = Stick | Mask
    }
}
