/*
 * Sound effect kinds; the named system effects take 1 to 5, and User starts at 13.
 */
namespace ACTKoolData.Material
{
    /// <summary>
    /// 効果音の種類です。1～12 はシステム効果音(SystemSEItems の添字)です。
    /// </summary>
    public enum SEType
    {
        BenchmarkUp = 1,
        BenchmarkDown = 2,
        Unable = 3,
        CoinUp = 4,
        PlayerCntUp = 5,
        User = 13
    }
}
