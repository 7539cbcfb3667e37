/*
 * Status parameter kinds: HitPointP, AttackPointP, AttackDamageRateP, Speed and Coin take 0 to 4,
 * and Score is 5. Each alias shares the value of the member just before it.
 */
namespace ACTKoolData
{
    /// <summary>
    /// ステータスパラメータの種類です。先頭の5つは配列の添字です。
    /// </summary>
    public enum StatusParamType
    {
        HitPointP,
        HitPoint = HitPointP,
        Hp = HitPointP,
        Life = HitPointP,
        AttackPointP,
        Attack = AttackPointP,
        AttackDamageRateP,
        Damage = AttackDamageRateP,
        Shot = AttackDamageRateP,
        Speed,
        Coin,
        Score
    }
}
