/*
 * Kinds of material file: image, font or audio, numbered 0 to 2.
 */
namespace ACTKoolData.Material
{
    /// <summary>
    /// 素材ファイルの種類です。名前がフォルダ名になります。
    /// </summary>
    public enum MaterialFileType
    {
        Image,
        Font,
        Audio
    }
}
