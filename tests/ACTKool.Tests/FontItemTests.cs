/*
 * Checks how an image font splits a text into drawn lines and where it places each one.
 * RecordingImageFont overrides DrawLine to store each line's characters and position instead of
 * drawing them. Text puts a one-entry string table into the global ProjectData.ResourceManager, so
 * that a TextItem named Message resolves to the test string. Each call replaces that table, so it
 * must come right before the Draw that uses it. The expected numbers follow from the recording
 * font's 10-pixel glyphs, 2-pixel column space, 16-pixel height and 3-pixel line space.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Resources;
using ACTKoolData;
using ACTKoolData.Material;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace ACTKool.Tests
{
    /// <summary>
    /// How a font lays a text out in lines: wrapping, line breaks and the position types, with image font glyphs.
    /// </summary>
    public class FontItemTests
    {
        /// <summary>
        /// The strings of the game, as its Text.resx gives them.
        /// </summary>
        class Strings : ResourceManager
        {
            /// <summary>
            /// Both GetString overloads ignore the culture and read this dictionary. A name that is
            /// not in it throws KeyNotFoundException rather than returning null.
            /// </summary>
            readonly Dictionary<string, string> texts;
            public Strings(Dictionary<string, string> texts) { this.texts = texts; }
            public override string GetString(string name) { return this.texts[name]; }
            public override string GetString(string name, CultureInfo culture) { return this.texts[name]; }
        }

        /// <summary>
        /// An image font with 10-pixel-wide glyphs for A, B, C (16 high), that records where each line is drawn.
        /// </summary>
        class RecordingImageFont : ImageFontItem
        {
            public readonly List<string> Lines = new List<string>();
            public readonly List<Vector2> Positions = new List<Vector2>();
            /// <summary>
            /// With these metrics, consecutive lines are 16+3 = 19 pixels apart, and each glyph
            /// after the first adds its width plus 2. The positions the tests expect are built from
            /// these two steps.
            /// </summary>
            public RecordingImageFont() : base(3)
            {
                this.FontHeight = 16;
                this.SpaceWidth = 4;
                this.ColumnSpace = 2;
                this.LineSpace = 3;
                // Each rectangle is the glyph's area in the font image. They sit side by side at x
                // = 0, 10 and 20, and each is 10 wide.
                this.AddArrangementRect('A', new Rectangle(0, 0, 10, 16));
                this.AddArrangementRect('B', new Rectangle(10, 0, 10, 16));
                this.AddArrangementRect('C', new Rectangle(20, 0, 10, 16));
            }
            protected override void DrawLine(SpriteBatch sb, DrawLineData drawLineData, Vector2 drawPos, float left, float width, int columnSpace, Color color, float layerDepth)
            {
                // Copies the slice at once, because DrawLineData only points into the drawn char
                // array through Index and Count.
                this.Lines.Add(new string(drawLineData.Line, drawLineData.Index, drawLineData.Count));
                this.Positions.Add(drawPos);
            }
        }

        static TextItem Text(string text)
        {
            // Replaces the global resource manager, so any earlier TextItem now resolves to this
            // text as well.
            ProjectData.ResourceManager = new Strings(new Dictionary<string, string> { { "Message", text } });
            TextItem textItem = new TextItem();
            textItem.Name = "Message";
            return textItem;
        }

        [Fact]
        public void TextWrapsAtTheWidthAndBreaksAtNewLines()
        {
            RecordingImageFont font = new RecordingImageFont();
            DrawParam drawParam = new DrawParam();
            drawParam.Offset = new Vector2(100, 50);

            // ABC is 10+2+10+2+10 = 34 wide: in 25 pixels only AB fits.
            font.Draw(null, Text("ABC\nCA"), new Rectangle(5, 6, 25, 200), PositionType.LeftTop, drawParam);

            // ABC is too wide for 25 pixels, so the line breaks after AB. The '\n' starts a new
            // line. CA is 10+2+10 = 22 wide and fits.
            Assert.Equal(new[] { "AB", "C", "CA" }, font.Lines);
            // X is the rectangle's 5 plus the offset's 100, giving 105. The first Y is 6+50 = 56,
            // and each following line is 19 lower: 75, then 94.
            Assert.Equal(new[] { new Vector2(105, 56), new Vector2(105, 75), new Vector2(105, 94) }, font.Positions);
        }

        [Fact]
        public void PositionTypeAlignsEachLineAndTheBlockInTheRectangle()
        {
            RecordingImageFont font = new RecordingImageFont();

            // Center places each line on its own. AB is 22 wide, so (100-22)/2 = 39. A is 10 wide,
            // so (100-10)/2 = 45. The second line is 19 lower, at 51.
            font.Draw(null, Text("AB\nA"), new Rectangle(0, 0, 100, 100), PositionType.Center, new DrawParam());
            // The block is 16+3+16 = 35 high: (100-35)/2 = 32 from the top.
            Assert.Equal(new[] { new Vector2(39, 32), new Vector2(45, 51) }, font.Positions);

            // Only Positions is cleared. Lines keeps growing, but it is not checked again.
            font.Positions.Clear();
            font.Draw(null, Text("AB\nA"), new Rectangle(0, 0, 100, 100), PositionType.RightBottom, new DrawParam());
            // RightBottom ends each line at x = 100: AB at 100-22 = 78 and A at 100-10 = 90. The
            // 35-high block ends at y = 100, so it starts at 65, and the second line is at 65+19 =
            // 84.
            Assert.Equal(new[] { new Vector2(78, 65), new Vector2(90, 84) }, font.Positions);
        }

        [Fact]
        public void NumberLineEndsAtItsTerminatorAndIsNotWrapped()
        {
            RecordingImageFont font = new RecordingImageFont();

            // The line stops at the first '\0', so the trailing A is never drawn. ABC is 34 wide
            // in a 12-pixel rectangle, yet it stays a single line.
            font.DrawLine(null, new[] { 'A', 'B', 'C', '\0', 'A' }, new Rectangle(0, 0, 12, int.MaxValue), PositionType.LeftTop, new DrawParam());

            Assert.Equal(new[] { "ABC" }, font.Lines);
        }
    }
}
