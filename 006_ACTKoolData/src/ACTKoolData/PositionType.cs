/*
 * Nine anchor positions in a 3×3 grid, listed row by row, so value = row * 3 + column and Center
 * is 4.
 */
namespace ACTKoolData
{
    /// <summary>
    /// 文字列の配置位置です。
    /// </summary>
    public enum PositionType
    {
        LeftTop,
        CenterTop,
        RightTop,
        LeftCenter,
        Center,
        RightCenter,
        LeftBottom,
        CenterBottom,
        RightBottom
    }
}
