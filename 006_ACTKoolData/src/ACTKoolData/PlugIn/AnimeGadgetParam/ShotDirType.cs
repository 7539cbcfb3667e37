namespace ACTKoolData.PlugIn.AnimeGadgetParam
{
    /// <summary>
    /// 弾の方向の種類です。Angle は Fixed の別名です。
    /// </summary>
    public enum ShotDirType
    {
        Straight,
        Fixed,
        Angle = Fixed,
        LockOn
    }
}
