/*
 * Reads a compiled font as either an image font or a SpriteFont-based font, chosen by a leading
 * boolean. An image font reads its letter count, texture name, spacings, height and space widths.
 * It then reads one character with x, y and width for each letter. A SpriteFont font loads the
 * font by name and reads only the two spacings.
 */
namespace ACTKoolData.Reader.Material
{
    public class FontItemContentReader : Microsoft.Xna.Framework.Content.ContentTypeReader<ACTKoolData.Material.FontItem>
    {
        protected override ACTKoolData.Material.FontItem Read(Microsoft.Xna.Framework.Content.ContentReader input, ACTKoolData.Material.FontItem existingInstance)
        {
            // A stored true makes usesSpriteFont false and selects the image font branch; a stored
            // false selects the SpriteFont branch.
            bool usesSpriteFont = !input.ReadBoolean();
            if (!usesSpriteFont)
            {
                //文字の配置数を取得
                int letterNum = input.ReadInt32();
                //素材を初期化
                ACTKoolData.Material.ImageFontItem imageFontItem = new ACTKoolData.Material.ImageFontItem(letterNum);
                //テクスチャ素材を読み込み
                imageFontItem.Texture = Util.LoadTexture(input.ContentManager, input.ReadString());
                //文字の横間隔を取得
                imageFontItem.ColumnSpace = input.ReadInt32();
                //文字の縦間隔を取得
                imageFontItem.LineSpace = input.ReadInt32();
                //文字高さを取得
                imageFontItem.FontHeight = input.ReadInt32();
                //スペースの横幅を取得
                imageFontItem.SpaceWidth = input.ReadInt32();
                //全角スペースの横幅を取得
                imageFontItem.DoubleSpaceWidth = input.ReadInt32();
                //配置定義を回して情報を取得
                //eachはstructなので参照渡しにできないので、fori文使用
                for (int i = 0; i < letterNum; i++)
                {
                    //文字を取得
                    char letter = input.ReadChar();
                    //配置領域を取得
                    int x = input.ReadInt32();
                    int y = input.ReadInt32();
                    // Each letter's rectangle takes FontHeight as its height, which is why
                    // FontHeight must be read before this loop; only x, y and width come from the
                    // stream.
                    int width = input.ReadInt32();
                    //素材にセット
                    imageFontItem.AddArrangementRect(letter, new Microsoft.Xna.Framework.Rectangle(x, y, width, imageFontItem.FontHeight));
                }
                // The letter count was given to the constructor before the entries were added.
                return imageFontItem;
            }
            else
            {
                //TTFFontの情報を読み取り
                //MonoGame用
                Microsoft.Xna.Framework.Graphics.SpriteFont spriteFont = Util.LoadSpriteFont(input.ContentManager, input.ReadString());

                //フォントのオブジェクトを作成
                ACTKoolData.Material.TTFFontItem ttfFontItem = new ACTKoolData.Material.TTFFontItem();
                // This branch has no font height or space widths in the stream.
                ttfFontItem.SpriteFont = spriteFont;

                //文字の横間隔を取得
                ttfFontItem.ColumnSpace = input.ReadInt32();
                //文字の縦間隔を取得
                ttfFontItem.LineSpace = input.ReadInt32();

                return ttfFontItem;
            }
        }
    }
}
