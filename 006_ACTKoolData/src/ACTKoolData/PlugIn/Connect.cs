/*
 * Flags for connection numbers 0 to 3, where bit n is 1 << n, so Connect2 is 0x04.
 */
using System;

namespace ACTKoolData.PlugIn
{
    /// <summary>
    /// 切断する連結番号(ConnectIndex)のビットです。
    /// </summary>
    [Flags]
    public enum Connect
    {
        None = 0x00,
        Connect0 = 0x01,
        Connect1 = 0x02,
        Connect2 = 0x04,
        Connect3 = 0x08
    }
}
