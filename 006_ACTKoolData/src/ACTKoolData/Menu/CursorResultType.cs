/*
 * Results of confirming a cursor, numbered 0 (None) to 3 (SubCursor).
 */
namespace ACTKoolData.Menu
{
    /// <summary>
    /// カーソル決定時の結果の種類です。
    /// </summary>
    public enum CursorResultType
    {
        None,
        Return,
        SelectCursor,
        SubCursor
    }
}
