namespace ACTKoolData.PlugIn
{
    /// <summary>
    /// メモリ変更の種類です。Plus は Add の別名です。
    /// </summary>
    public enum MemoryChangeType
    {
        Set,
        Add,
        Plus = Add,
        Copy,
        Initialize
    }
}
