namespace ACTKoolData.Material
{
    /// <summary>
    /// スピーカーの残響の種類です。
    /// </summary>
    public enum ReverbType
    {
        None
    }
}
