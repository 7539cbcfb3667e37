/*
 * Enumerates three wipe kinds: none, fade in and fade out.
 */
namespace ACTKoolData
{
    public enum WipeType
    {
        None,
        FadeIn,
        FadeOut
    }
}
