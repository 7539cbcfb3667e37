/*
 * Background music material; it adds nothing to the inherited cue name.
 */
namespace ACTKoolData.Material
{
    public class BGMItem : AudioItem
    {
    }
}
