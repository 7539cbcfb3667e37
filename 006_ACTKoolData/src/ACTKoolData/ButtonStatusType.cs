namespace ACTKoolData
{
    /// <summary>
    /// ボタンの状態の種類です。Push/Hold/KeyHoldOn は Press、UpToDown は Impact、DownToUp は Release の別名です。
    /// </summary>
    public enum ButtonStatusType
    {
        None,
        Press,
        Push = Press,
        Hold = Press,
        KeyHoldOn = Press,
        Impact,
        UpToDown = Impact,
        Release,
        DownToUp = Release,
        Repeat
    }
}
