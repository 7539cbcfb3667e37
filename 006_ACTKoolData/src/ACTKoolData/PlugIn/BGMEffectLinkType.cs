namespace ACTKoolData.PlugIn
{
    /// <summary>
    /// BGM効果(BGMEffectType)の上位4ビット、リンクのどの時期に効果を行うかです。
    /// </summary>
    public static class BGMEffectLinkType
    {
        /// <summary>時期のビットです。</summary>
        public const BGMEffectType Mask = (BGMEffectType)0xF0;
        /// <summary>リンクの始めです。</summary>
        public const BGMEffectType Begin = (BGMEffectType)0x10;
        /// <summary>リンクの終わりです。</summary>
        public const BGMEffectType End = (BGMEffectType)0x20;
    }
}
