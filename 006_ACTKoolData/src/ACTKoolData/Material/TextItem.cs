/*
 * Holds the layout spacing for a piece of text. The string itself is not stored; it is read from
 * the project's resource manager on each Text access, using Name as the key.
 */
namespace ACTKoolData.Material
{
    /// <summary>
    /// テキストの素材です。文字列はゲームのリソース(ProjectData.ResourceManager)から名前で引きます。
    /// </summary>
    public class TextItem
    {
        private string name;
        /// <summary>
        /// 名前(リソースのキー)を取得または設定します。
        /// </summary>
        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        /// <summary>
        /// Pixels added between characters that count. It is passed to the font as columnSpace.
        /// </summary>
        private int columnSpace;
        /// <summary>
        /// 文字の横間隔を取得または設定します。
        /// </summary>
        public int ColumnSpace
        {
            get { return this.columnSpace; }
            set { this.columnSpace = value; }
        }

        private int lineSpace;
        /// <summary>
        /// 行の縦間隔を取得または設定します。
        /// </summary>
        public int LineSpace
        {
            get { return this.lineSpace; }
            set { this.lineSpace = value; }
        }

        /// <summary>
        /// 文字列を取得します。リソースに無い時は空文字列です。
        /// </summary>
        public string Text
        {
            get
            {
                // The text is looked up again on every read, so changes to the resource manager
                // show at once. A missing manager or a null lookup result both turn into an empty
                // string.
                string text = ProjectData.ResourceManager == null ? null : ProjectData.ResourceManager.GetString(this.name);
                return text ?? string.Empty;
            }
        }
    }
}
