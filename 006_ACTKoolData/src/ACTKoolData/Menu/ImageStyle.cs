/*
 * Byte-sized image drawing flags that can be combined, e.g. HorzDivide | LoopPaste is 0x05.
 */
using System;

namespace ACTKoolData.Menu
{
    /// <summary>
    /// 画像の描画方法です。
    /// </summary>
    [Flags]
    public enum ImageStyle : byte
    {
        None = 0x00,
        HorzDivide = 0x01,
        VertDivide = 0x02,
        LoopPaste = 0x04
    }
}
