/*
 * Menu part states, numbered 0 (None) to 5 (ActiveOff) in declaration order.
 */
namespace ACTKoolData.Menu
{
    /// <summary>
    /// メニュー部品の状態の種類です。
    /// </summary>
    public enum StatusType
    {
        None,
        Wait,
        Select,
        Selected,
        Leave,
        ActiveOff
    }
}
