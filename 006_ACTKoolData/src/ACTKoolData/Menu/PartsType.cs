/*
 * Menu part kinds, with horizontal and vertical meters as separate values 4 and 5.
 */
namespace ACTKoolData.Menu
{
    /// <summary>
    /// メニュー部品の種類です。
    /// </summary>
    public enum PartsType
    {
        Window,
        Button,
        Number,
        Image,
        HMeter,
        VMeter,
        LinkCursorGroup
    }
}
