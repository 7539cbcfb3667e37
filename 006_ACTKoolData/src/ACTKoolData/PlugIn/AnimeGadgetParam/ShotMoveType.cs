namespace ACTKoolData.PlugIn.AnimeGadgetParam
{
    /// <summary>
    /// 弾の移動の種類です。Fly は None、Turret は ToDir の別名です。
    /// </summary>
    public enum ShotMoveType
    {
        None,
        Fly = None,
        ToDir,
        Turret = ToDir,
        Homing,
        OppositeHoing,
        Boomerang
    }
}
