namespace ACTKoolData
{
    /// <summary>
    /// ボタンの状態の種類です。Push/Hold/KeyHoldOn は Press、UpToDown は Impact の別名です。Release は離れている間、DownToUp は離した瞬間です。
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
        DownToUp,
        Repeat
    }
}
