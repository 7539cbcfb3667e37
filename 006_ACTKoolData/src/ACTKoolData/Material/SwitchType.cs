/*
 * Switch kinds: 0 is the user switch and 1 to 9 are system switches; UseOption shares value 8 with
 * ShwoOption.
 */
namespace ACTKoolData.Material
{
    /// <summary>
    /// スイッチの種類です。User(None) はユーザースイッチ、1～9 はシステムスイッチ(SystemSwitchItems の添字)です。
    /// </summary>
    public enum SwitchType
    {
        None = 0,
        User = None,
        CoinToPlayer = 1,
        Reset = 2,
        Save = 3,
        Load = 4,
        Delete = 5,
        Copy = 6,
        CopyMy = 7,
        ShwoOption = 8,
        UseOption = ShwoOption,
        Complete = 9
    }
}
