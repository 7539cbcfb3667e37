/*
 * Selects a cursor's initial action; values run 0 to 3 in declaration order.
 */
namespace ACTKoolData.Menu
{
    /// <summary>
    /// カーソルの初期動作の種類です。
    /// </summary>
    public enum InitActionType
    {
        Initialization,
        Activation,
        Link,
        BaseCursor
    }
}
