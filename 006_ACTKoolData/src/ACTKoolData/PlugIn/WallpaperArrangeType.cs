/*
 * Wallpaper arrangement kinds with lower-case names none, center, fit and outer, numbered 0 to 3.
 */
namespace ACTKoolData.PlugIn
{
    /// <summary>
    /// 壁紙の配置の種類です。
    /// </summary>
    public enum WallpaperArrangeType
    {
        none,
        center,
        fit,
        outer
    }
}
