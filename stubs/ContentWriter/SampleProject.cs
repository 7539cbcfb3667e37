// Part of the stand-in for the ACTKool editor: the sample project (shared/sample-project.md) written as compiled
// content: ProjectData.xnb, PlugIn/TypeTop2D.xnb, PlugIn/TypeGravity.xnb, Module/Image/*.xnb and Module/Font/*.xnb.
// Every file is written in the exact order the readers of ACTKoolData read it (shared/notes/runtime.md, section 2).
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using ACTKoolData;
using ACTKoolData.Animation;
using ACTKoolData.Material;
using ACTKoolData.Menu;
using ACTKoolData.PlugIn;
using ACTKoolData.PlugIn.AnimeGadgetParam;
using ACTKoolData.Reader;
using ACTKoolData.Reader.Animation;
using ACTKoolData.Reader.Material;
using ACTKoolData.Reader.Menu;
using ACTKoolData.Reader.PlugIn;

namespace ContentWriter
{
    /// <summary>
    /// The sample project: a Top2D plug-in (title, load menu, intro, trial notice, town, shop room, stage clear, quit)
    /// and a Gravity plug-in (a stage two screens wide).
    /// </summary>
    public static class SampleProject
    {
        /// <summary>
        /// The BGM cues (the keys of the BGM dictionary and the cue names of BGM.xsb).
        /// </summary>
        public static readonly BGMCue[] BGMCues =
        {
            new BGMCue("TitleBGM", true),
            new BGMCue("StageBGM", true),
            new BGMCue("JingleBGM", false),
            new BGMCue("ShopBGM", true),
        };

        /// <summary>
        /// The SE cues (the keys of the SE dictionary and the cue names of SE.xsb).
        /// </summary>
        public static readonly string[] SECues =
        {
            "CursorUp", "CursorDown", "OK", "Cancel", "Unable", "CoinUp", "PlayerCntUp", "Damage", "Rumble",
        };

        /// <summary>
        /// The text items: their names (the keys of the text dictionary and of each game's Text.resx) and strings.
        /// </summary>
        public static readonly Dictionary<string, string> Texts = new Dictionary<string, string>
        {
            { "GameTitle", "ACTKool Sample Adventure" },
            { "TitleNewGame", "New Game" },
            { "TitleLoad", "Load" },
            { "TitleQuit", "Quit" },
            { "TitleHelp", "Up/Down: choose  A: OK" },
            { "LoadTitle", "Load which file? (B: back)" },
            { "LoadSlot1", "File 1" },
            { "LoadSlot2", "File 2" },
            { "LoadSlot3", "File 3" },
            { "HudWindow", "Y: menu" },
            { "HudScore", "SCORE" },
            { "HudCoins", "COINS" },
            { "HudTime", "TIME" },
            { "HudLives", "LIVES" },
            { "HudHp", "HP" },
            { "PauseTitle", "Menu  (A: use, B: close)" },
            { "PotionInfo", "Potion: +30 HP" },
            { "SwordInfo", "Sword: +5 attack" },
            { "SaveInfo", "Save to file 1" },
            { "CopyInfo", "Copy file 1 to file 2" },
            { "DeleteInfo", "Delete file 2" },
            { "ShopWelcome", "Welcome to the shop!  Up/Down: choose  A: buy" },
            { "NpcMessage", "Hello! The stage is behind the blue portal on the right. Press any button." },
            { "TownSign", "Town: shop door at the top, stage portal at the right.  A: talk  Y: menu" },
            { "TrialOnly", "Trial version: this notice is shown only in trial mode." },
            { "QuitText", "Goodbye!" },
            { "StageSign", "Left/Right: walk  A: jump  B: shoot  Y: menu" },
            { "StageClearText", "Stage clear!" },
        };

        /// <summary>The start of the project: plug-in, canvas and flowchart link.</summary>
        private const string StartPlugIn = "Top2D";
        private const string StartCanvas = "Title";
        private const string StartLink = "Start";

        /// <summary>The font items (Module/Font) and the sprite font the TTF item names.</summary>
        private const string TextFont = "TextFont";
        private const string NumberFont = "NumberFont";
        private const string TextSpriteFont = "DejaVu16";

        /// <summary>The tile size of both plug-ins.</summary>
        private const int Tile = 32;

        /// <summary>
        /// Writes the whole sample project into the Content folder.
        /// </summary>
        public static void Write(string contentDir)
        {
            WriteTextures(contentDir);
            WriteFonts(contentDir);
            WriteProjectData(contentDir);
            WriteTop2D(contentDir);
            WriteGravity(contentDir);
        }

        #region Textures and font items

        /// <summary>
        /// An RGBA image being painted.
        /// </summary>
        private class Image
        {
            public readonly int Width;
            public readonly int Height;
            public readonly byte[] Pixels;

            public Image(int width, int height)
            {
                this.Width = width;
                this.Height = height;
                this.Pixels = new byte[width * height * 4];
            }

            /// <summary>Fills a rectangle with a colour.</summary>
            public void Fill(int x, int y, int width, int height, Color color)
            {
                for (int py = Math.Max(0, y); py < Math.Min(this.Height, y + height); py++)
                {
                    for (int px = Math.Max(0, x); px < Math.Min(this.Width, x + width); px++)
                    {
                        int i = (py * this.Width + px) * 4;
                        this.Pixels[i] = color.R;
                        this.Pixels[i + 1] = color.G;
                        this.Pixels[i + 2] = color.B;
                        this.Pixels[i + 3] = color.A;
                    }
                }
            }

            /// <summary>Fills a cell with a colour and a 1-px darker border, so that cells are distinguishable.</summary>
            public void Block(int x, int y, int width, int height, Color color)
            {
                Color border = new Color(color.R * 3 / 5, color.G * 3 / 5, color.B * 3 / 5, color.A);
                this.Fill(x, y, width, height, border);
                this.Fill(x + 1, y + 1, width - 2, height - 2, color);
            }

            /// <summary>Writes the image as Module/Image/&lt;name&gt;.xnb.</summary>
            public void Save(string contentDir, string name)
            {
                Xnb.SaveTexture(Path.Combine(contentDir, "Module", "Image", name + ".xnb"), this.Width, this.Height, this.Pixels);
            }
        }

        /// <summary>Writes a plain colour block texture.</summary>
        private static void SaveBlock(string contentDir, string name, int width, int height, Color color)
        {
            Image image = new Image(width, height);
            image.Block(0, 0, width, height, color);
            image.Save(contentDir, name);
        }

        /// <summary>
        /// Writes the textures that the project names (plain colour blocks: missing art is a blank placeholder).
        /// </summary>
        private static void WriteTextures(string contentDir)
        {
            // Menu parts: a window panel with a light frame (drawn 9-sliced with 4-px borders).
            Image panel = new Image(32, 32);
            panel.Fill(0, 0, 32, 32, new Color(200, 200, 230));
            panel.Fill(2, 2, 28, 28, new Color(30, 40, 110));
            panel.Save(contentDir, "Panel");
            // A button: pattern 0 waiting, pattern 1 selected.
            Image button = new Image(64, 32);
            button.Fill(0, 0, 32, 32, new Color(160, 160, 160));
            button.Fill(2, 2, 28, 28, new Color(70, 70, 90));
            button.Fill(32, 0, 32, 32, new Color(255, 230, 120));
            button.Fill(34, 2, 28, 28, new Color(150, 110, 20));
            button.Save(contentDir, "Button");
            SaveBlock(contentDir, "Cursor", 16, 16, new Color(255, 60, 60));
            SaveBlock(contentDir, "MeterBar", 8, 8, new Color(60, 220, 80));
            SaveBlock(contentDir, "Icon", 32, 32, new Color(240, 200, 60));
            // Wallpaper: a soft checker.
            Image wallpaper = new Image(64, 64);
            wallpaper.Fill(0, 0, 64, 64, new Color(20, 30, 70));
            wallpaper.Fill(0, 0, 32, 32, new Color(28, 40, 90));
            wallpaper.Fill(32, 32, 32, 32, new Color(28, 40, 90));
            wallpaper.Save(contentDir, "Wallpaper");
            // Tile set: 4 columns x 3 lines of 32x32 cells; cell (0,0) is never drawn.
            Image tiles = new Image(4 * Tile, 3 * Tile);
            tiles.Block(1 * Tile, 0, Tile, Tile, new Color(150, 100, 50));       // (1,0) ground
            tiles.Block(2 * Tile, 0, Tile, Tile, new Color(130, 130, 140));      // (2,0) wall
            tiles.Block(3 * Tile, 0, Tile, Tile, new Color(220, 40, 40));        // (3,0) damage
            tiles.Block(0, 1 * Tile, Tile, Tile, new Color(250, 170, 30));       // (0,1) coin block
            tiles.Block(1 * Tile, 1 * Tile, Tile, Tile, new Color(90, 70, 50));  // (1,1) used block
            tiles.Block(2 * Tile, 1 * Tile, Tile, Tile, new Color(60, 120, 255)); // (2,1) portal
            tiles.Block(3 * Tile, 1 * Tile, Tile, Tile, new Color(40, 220, 90));  // (3,1) goal
            tiles.Block(0, 2 * Tile, Tile, Tile, new Color(200, 200, 90));       // (0,2) timed bridge
            tiles.Block(1 * Tile, 2 * Tile, Tile, Tile, new Color(70, 70, 40));  // (1,2) fallen bridge
            tiles.Block(2 * Tile, 2 * Tile, Tile, Tile, new Color(120, 60, 160)); // (2,2) door
            tiles.Block(3 * Tile, 2 * Tile, Tile, Tile, new Color(120, 20, 20));  // (3,2) lava
            tiles.Save(contentDir, "Tiles");
            // Characters: pattern 0 standing, pattern 1 acting.
            Image hero = new Image(64, 48);
            hero.Block(0, 0, 32, 48, new Color(60, 110, 255));
            hero.Fill(20, 10, 8, 8, Color.White);
            hero.Block(32, 0, 32, 48, new Color(140, 180, 255));
            hero.Fill(52, 10, 8, 8, Color.White);
            hero.Save(contentDir, "Hero");
            SaveBlock(contentDir, "Npc", 32, 48, new Color(40, 180, 90));
            Image enemy = new Image(64, 32);
            enemy.Block(0, 0, 32, 32, new Color(160, 60, 200));
            enemy.Block(32, 0, 32, 32, new Color(230, 120, 255));
            enemy.Save(contentDir, "Enemy");
            SaveBlock(contentDir, "Bullet", 12, 12, new Color(255, 240, 60));
            SaveBlock(contentDir, "Explosion", 48, 48, new Color(255, 140, 0));
            SaveBlock(contentDir, "Coin", 16, 16, new Color(255, 210, 0));
            SaveBlock(contentDir, "Potion", 16, 16, new Color(255, 100, 160));
            SaveBlock(contentDir, "Heart", 16, 16, new Color(255, 40, 80));
            SaveBlock(contentDir, "Sword", 24, 8, new Color(220, 220, 240));
            SaveBlock(contentDir, "Platform", 96, 16, new Color(170, 120, 60));
            WriteNumberGlyphs(contentDir);
        }

        /// <summary>The letters of the image font, in the order of its glyph strip.</summary>
        private const string NumberLetters = "0123456789,- ";
        private const int GlyphWidth = 12;
        private const int GlyphHeight = 20;

        /// <summary>The 7 segments (a..g) lit for each digit.</summary>
        private static readonly string[] Segments =
        {
            "abcdef", "bc", "abdeg", "abcdg", "bcfg", "acdfg", "acdefg", "abc", "abcdefg", "abcdfg",
        };

        /// <summary>
        /// Writes the glyph strip of the image font: simple 7-segment digits, a comma, a minus and a space.
        /// </summary>
        private static void WriteNumberGlyphs(string contentDir)
        {
            Image strip = new Image(GlyphWidth * NumberLetters.Length, GlyphHeight);
            for (int i = 0; i < 10; i++)
            {
                int x = i * GlyphWidth;
                foreach (char segment in Segments[i])
                {
                    switch (segment)
                    {
                        case 'a': strip.Fill(x + 2, 1, 8, 2, Color.White); break;
                        case 'b': strip.Fill(x + 9, 2, 2, 8, Color.White); break;
                        case 'c': strip.Fill(x + 9, 10, 2, 8, Color.White); break;
                        case 'd': strip.Fill(x + 2, 17, 8, 2, Color.White); break;
                        case 'e': strip.Fill(x + 1, 10, 2, 8, Color.White); break;
                        case 'f': strip.Fill(x + 1, 2, 2, 8, Color.White); break;
                        case 'g': strip.Fill(x + 2, 9, 8, 2, Color.White); break;
                    }
                }
            }
            strip.Fill(10 * GlyphWidth + 4, 16, 3, 4, Color.White);
            strip.Fill(11 * GlyphWidth + 2, 9, 8, 2, Color.White);
            strip.Save(contentDir, "NumberGlyphs");
        }

        /// <summary>
        /// Writes the font items: a TTF item naming the sprite font, and an image font for numbers.
        /// </summary>
        private static void WriteFonts(string contentDir)
        {
            string fontDir = Path.Combine(contentDir, "Module", "Font");

            // FontItemContentReader: Boolean "image font" (false: TTF), sprite font name, column and line space.
            Xnb ttf = new Xnb();
            ttf.Object(typeof(FontItemContentReader));
            ttf.Bool(false);
            ttf.Str(TextSpriteFont);
            ttf.Int(0);
            ttf.Int(4);
            ttf.Save(Path.Combine(fontDir, TextFont + ".xnb"));

            // Image font: letter count, texture, spaces, height, space widths, then per letter char, x, y, width.
            Xnb image = new Xnb();
            image.Object(typeof(FontItemContentReader));
            image.Bool(true);
            image.Int(NumberLetters.Length);
            image.Str("NumberGlyphs");
            image.Int(1);
            image.Int(4);
            image.Int(GlyphHeight);
            image.Int(GlyphWidth);
            image.Int(GlyphWidth * 2);
            for (int i = 0; i < NumberLetters.Length; i++)
            {
                image.Char(NumberLetters[i]);
                image.Int(i * GlyphWidth);
                image.Int(0);
                image.Int(GlyphWidth);
            }
            image.Save(Path.Combine(fontDir, NumberFont + ".xnb"));
        }

        #endregion

        #region Animation data

        /// <summary>
        /// A collision area in percent of the pattern size.
        /// </summary>
        private class Area
        {
            public float X;
            public float Y;
            public float Width;
            public float Height;

            public Area(float x, float y, float width, float height)
            {
                this.X = x;
                this.Y = y;
                this.Width = width;
                this.Height = height;
            }
        }

        /// <summary>
        /// One animation frame (FrameData; the transform part is always centre 0, scale 1, no rotation).
        /// </summary>
        private class Frame
        {
            public float Time;
            public Point Pattern;
            public string SE = "";
            public float OffsetX;
            public float OffsetY;
            public ReverseStyle Reverse = ReverseStyle.None;
            public Color Color = Color.White;
            public Area Gadget;
            public Area TileArea;
            public Area Attack;
            public int Connects;
        }

        /// <summary>
        /// The texture and layout of an animation (AnimeInfoData).
        /// </summary>
        private class AnimeInfo
        {
            public bool Character;
            public int LoopCount = -1;
            public string Texture = "";
            public Point Divide = new Point(1, 1);
        }

        /// <summary>Writes an AnimeInfoData object.</summary>
        private static void WriteAnimeInfo(Xnb x, AnimeInfo info)
        {
            x.Object(typeof(AnimeInfoContentReader));
            x.Bool(info.Character);
            x.Int(info.LoopCount);
            x.Bool(false);
            x.Str(info.Texture);
            x.PointObject(info.Divide.X, info.Divide.Y);
        }

        /// <summary>Writes a CollisionData object (Check false when no area is given).</summary>
        private static void WriteCollision(Xnb x, Area area)
        {
            x.Object(typeof(CollisionContentReader));
            x.Bool(area != null);
            if (area != null)
            {
                x.Vec2(area.X, area.Y);
                x.Vec2(area.Width, area.Height);
            }
        }

        /// <summary>Writes frame data (Util.ReadFrameDatas, or ReadTransformFrameDatas when transform is set).</summary>
        private static void WriteFrames(Xnb x, Frame[] frames, bool transform)
        {
            x.Int(frames.Length);
            foreach (Frame frame in frames)
            {
                x.Float(frame.Time);
                x.EnumObject(InterpolationType.None);
                x.Str(frame.SE);
                x.Vec2(frame.OffsetX, frame.OffsetY);
                x.EnumObject(frame.Reverse);
                x.Rgba(frame.Color);
                x.PointObject(frame.Pattern.X, frame.Pattern.Y);
                WriteCollision(x, frame.Gadget);
                WriteCollision(x, frame.TileArea);
                WriteCollision(x, frame.Attack);
                x.ListStart(typeof(List<ConnectData>), frame.Connects);
                for (int i = 0; i < frame.Connects; i++)
                {
                    x.Object(typeof(ConnectContentReader));
                    x.Vec2(50f, 50f);
                    x.Bool(false);
                }
                if (transform)
                {
                    x.Vec2(0f, 0f);
                    x.Vec2(1f, 1f);
                    x.Float(0f);
                }
            }
        }

        /// <summary>A single still frame showing a pattern.</summary>
        private static Frame[] Still(int patternX, int patternY)
        {
            return new Frame[] { new Frame { Pattern = new Point(patternX, patternY) } };
        }

        #endregion

        #region Branch conditions

        /// <summary>
        /// The common part of canvas and action program branch conditions (BranchConditionData).
        /// </summary>
        private class Condition
        {
            public bool And;
            public ButtonType[] Buttons;
            public ButtonStatusType ButtonStatus = ButtonStatusType.Impact;
            public float Time = -1f;
            public string Switch = "";
            public bool SwitchOn = true;
            public string Memory = "";
            public CompareType Compare = CompareType.Equal;
            public float Value;
        }

        /// <summary>
        /// A canvas branch: a condition and the flowchart link it follows (CanvasBranchConditionData).
        /// </summary>
        private class CanvasBranch : Condition
        {
            public string PlugIn = "";
            public string Canvas = "";
            public string Link = "";
            public bool BGMEnd;
        }

        /// <summary>
        /// An action program branch (ActionProgramBranchConditionData).
        /// </summary>
        private class ActionBranch : Condition
        {
            public string Target = "";
            public bool NoInput = false;
            public bool HitWall;
            public bool PeakJump = false;
            public bool Floor;
            public bool ZeroHP;
            public bool Damage = false;
            public bool OutOfCamera;
            public bool HitPlayer;
            public bool EndAnime;
            public float Percent = -1f;
        }

        /// <summary>Writes the BranchConditionContentReader part: each button is one row (rows are AND-ed).</summary>
        private static void WriteCondition(Xnb x, Condition c)
        {
            x.Bool(c.And);
            if (c.Buttons == null)
            {
                x.Null();
            }
            else
            {
                x.ArrayStart(typeof(ButtonConditionData[][]), 1);
                x.ArrayStart(typeof(ButtonConditionData[]), c.Buttons.Length);
                foreach (ButtonType button in c.Buttons)
                {
                    x.Object(typeof(ButtonConditionContentReader));
                    x.EnumObject(button);
                    x.EnumObject(c.ButtonStatus);
                }
            }
            x.Bool(c.Time >= 0f);
            if (c.Time >= 0f)
            {
                x.Float(c.Time);
            }
            x.Str(c.Switch);
            if (c.Switch != "")
            {
                x.Bool(c.SwitchOn);
            }
            x.Str(c.Memory);
            if (c.Memory != "")
            {
                x.UShort((ushort)c.Compare);
                x.Str("");
                x.Float(c.Value);
            }
        }

        /// <summary>Writes a CanvasBranchConditionData array.</summary>
        private static void WriteCanvasBranches(Xnb x, CanvasBranch[] branches)
        {
            x.ArrayStart(typeof(CanvasBranchConditionData[]), branches.Length);
            foreach (CanvasBranch b in branches)
            {
                x.Object(typeof(CanvasBranchConditionContentReader));
                WriteCondition(x, b);
                x.Str(b.PlugIn);
                x.Str(b.Canvas);
                x.Str(b.Link);
                x.Bool(b.BGMEnd);
            }
        }

        /// <summary>Writes an ActionProgramBranchConditionData array.</summary>
        private static void WriteActionBranches(Xnb x, ActionBranch[] branches)
        {
            x.ArrayStart(typeof(ActionProgramBranchConditionData[]), branches.Length);
            foreach (ActionBranch b in branches)
            {
                x.Object(typeof(ActionProgramBranchConditionContentReader));
                WriteCondition(x, b);
                x.Str(b.Target);
                x.Bool(b.NoInput);
                x.Bool(b.HitWall);
                x.Bool(b.PeakJump);
                x.Bool(b.Floor);
                x.Bool(false); // Hole
                x.Bool(false); // ExistWall
                x.Bool(false); // NextHole
                x.Bool(false); // HitObject
                x.Bool(false); // Step
                x.Bool(b.Damage);
                x.Bool(b.ZeroHP);
                x.Bool(b.OutOfCamera);
                x.Bool(false); // LockOn
                x.Bool(false); // CheckPlayer
                x.Bool(false); // FaceToFacePlayer
                x.Bool(b.HitPlayer);
                x.Bool(false); // NearPlayer
                x.Bool(false); // CheckPlayerFaceDir
                x.Bool(b.Percent >= 0f);
                if (b.Percent >= 0f)
                {
                    x.Float(b.Percent);
                }
                x.Bool(b.EndAnime);
            }
        }

        #endregion

        #region Flowchart and canvas link effects

        /// <summary>
        /// A link effect (LinkEffectParam, and LinkCanvasEffectParam with its memory changes).
        /// </summary>
        private class Effect
        {
            public WipeEffectType Wipe = WipeEffectType.Black;
            public BGMEffectType BGM = BGMEffectType.None;
            public string BGMName = "";
            public string SE = "";
            public string Memory1 = "";
            public float Value1 = 0f;
            public string Memory2 = "";
            public float Value2;
        }

        /// <summary>Writes the LinkEffectParamContentReader&lt;T&gt; part.</summary>
        private static void WriteEffectBase(Xnb x, Effect e)
        {
            x.EnumObject(e.Wipe);
            x.EnumObject(e.BGM);
            x.Str(e.BGMName);
            x.Str(e.SE);
            x.Str("");
        }

        /// <summary>Writes the LinkCanvasEffectParamContentReader&lt;T&gt; part.</summary>
        private static void WriteCanvasEffectBase(Xnb x, Effect e)
        {
            WriteEffectBase(x, e);
            x.Str("");
            x.Str(e.Memory1);
            if (e.Memory1 != "")
            {
                x.Float(e.Value1);
            }
            x.Str(e.Memory2);
            if (e.Memory2 != "")
            {
                x.Float(e.Value2);
            }
        }

        /// <summary>Writes a LinkCanvasEffectParam object.</summary>
        private static void WriteCanvasEffect(Xnb x, Effect e)
        {
            x.Object(typeof(LinkCanvasEffectParamContentReader));
            WriteCanvasEffectBase(x, e);
        }

        /// <summary>
        /// A flowchart link (FlowchartLinkData): the effects before leaving and after entering the target canvas.
        /// </summary>
        private class FlowLink
        {
            public string PlugIn;
            public string Canvas;
            public string Name;
            public Effect Before = new Effect();
            public Effect After = new Effect();
        }

        /// <summary>Writes a FlowchartLinkData object.</summary>
        private static void WriteFlowLink(Xnb x, FlowLink link)
        {
            x.Object(typeof(FlowchartLinkDataContentReader));
            x.Object(typeof(LinkLocationParamContentReader));
            x.Byte(1);
            x.Vec2(0f, 0f);
            x.Vec2(0f, 0f);
            x.Object(typeof(LinkEffectParamContentReader));
            WriteEffectBase(x, link.Before);
            WriteCanvasEffect(x, link.After);
        }

        #endregion

        #region Menu data

        /// <summary>
        /// A menu status and its frames (the status dictionaries of parts, cursors and items).
        /// </summary>
        private class Status
        {
            public StatusType Type;
            public Frame[] Frames;

            public Status(StatusType type, Frame[] frames)
            {
                this.Type = type;
                this.Frames = frames;
            }
        }

        /// <summary>
        /// A menu part's look (PartsData): its texture, 9-slice borders, default font and statuses.
        /// </summary>
        private class Parts
        {
            public string Name;
            public PartsType Type;
            public AnimeInfo Anime = new AnimeInfo();
            public int Border;
            public string Font = "";
            public PositionType Position = PositionType.Center;
            public Status[] Statuses;
        }

        /// <summary>
        /// A cursor's look (CursorData).
        /// </summary>
        private class Cursor
        {
            public string Name;
            public AnimeInfo Anime = new AnimeInfo();
            public Status[] Statuses;
        }

        /// <summary>
        /// A menu item (ItemData): what it costs, where it is counted and what using it does.
        /// </summary>
        private class Item
        {
            public string Name;
            public AnimeInfo Anime = new AnimeInfo();
            public string InfoText = "";
            public string SetMemory = "";
            public string SE = "";
            public int GetCount = 1;
            public int MaxCount = 1;
            public int Price;
            public string ChangeSwitch = "";
            public bool SwitchOn = true;
            public string ChangeMemory = "";
            public bool AddMemory = false;
            public float MemoryValue;
            public StatusParamType[] ParamTypes = new StatusParamType[0];
            public float[] Params = new float[0];
        }

        /// <summary>
        /// A part placed on a menu canvas (PartsLayoutData and its Window/Button/Number/Image/Meter fields).
        /// </summary>
        private class PartLayout
        {
            public string Code;
            public PartsType Type;
            public string Parts;
            public bool Show = true;
            public Vector2 Location;
            public Vector2 Size;
            public string Text = "";
            public string Font = "";
            public PositionType Position = PositionType.Center;
            public ButtonType LinkButton = ButtonType.None;
            public string Memory = "";
            public string MaxMemory = "";
            public bool ZeroSet;
            public bool Comma;
            public int Place;
        }

        /// <summary>
        /// An item placed on a menu canvas (ItemLayoutData): where its image, text, price and count are drawn.
        /// </summary>
        private class ItemLayout
        {
            public string Code;
            public string Item;
            public Vector2 Location;
            public bool ShowPrice;
            public bool ShowCount;
        }

        /// <summary>
        /// A cursor placed on a menu canvas (CursorLayoutData).
        /// </summary>
        private class CursorLayout
        {
            public string Code;
            public string Cursor;
            public string Memory = "";
            public InitActionType Init = InitActionType.Initialization;
            public ButtonType InitButton = ButtonType.None;
            public bool ForShop;
            public string[] Group;
            public ButtonType OK = ButtonType.ButtonA;
            public ButtonType Cancel = ButtonType.ButtonB;
            public CursorResultType OKResult = CursorResultType.None;
            public CursorResultType CancelResult = CursorResultType.None;
        }

        /// <summary>
        /// A menu canvas of one page (MenuCanvasData with a 1x1 grid of CanvasLayoutData).
        /// </summary>
        private class MenuCanvas
        {
            public string Name;
            public PartLayout[] Parts = new PartLayout[0];
            public ItemLayout[] Items = new ItemLayout[0];
            public CursorLayout[] Cursors = new CursorLayout[0];
        }

        /// <summary>Writes a PartsData dictionary.</summary>
        private static void WritePartsDic(Xnb x, Parts[] partsList)
        {
            x.DictionaryStart(typeof(Dictionary<string, PartsData>), partsList.Length);
            foreach (Parts parts in partsList)
            {
                x.StringObject(parts.Name);
                x.Object(typeof(PartsContentReader));
                x.EnumObject(parts.Type);
                WriteAnimeInfo(x, parts.Anime);
                ImageStyle style = parts.Border > 0 ? ImageStyle.HorzDivide | ImageStyle.VertDivide : ImageStyle.None;
                x.EnumObject(style);
                if (parts.Border > 0)
                {
                    x.Int(parts.Border);
                    x.Int(parts.Border);
                    x.Int(parts.Border);
                    x.Int(parts.Border);
                }
                x.Str(parts.Font);
                x.EnumObject(parts.Position);
                x.Int(parts.Statuses.Length);
                foreach (Status status in parts.Statuses)
                {
                    x.EnumObject(status.Type);
                    WriteFrames(x, status.Frames, false);
                }
            }
        }

        /// <summary>Writes a CursorData dictionary.</summary>
        private static void WriteCursorDic(Xnb x, Cursor[] cursors)
        {
            x.DictionaryStart(typeof(Dictionary<string, CursorData>), cursors.Length);
            foreach (Cursor cursor in cursors)
            {
                x.StringObject(cursor.Name);
                x.Object(typeof(CursorContentReader));
                WriteAnimeInfo(x, cursor.Anime);
                x.Int(cursor.Statuses.Length);
                foreach (Status status in cursor.Statuses)
                {
                    x.EnumObject(status.Type);
                    WriteFrames(x, status.Frames, true);
                }
            }
        }

        /// <summary>Writes an ItemData dictionary; every item has one Wait status (used in menus and the field).</summary>
        private static void WriteItemDic(Xnb x, Item[] items)
        {
            x.DictionaryStart(typeof(Dictionary<string, ItemData>), items.Length);
            foreach (Item item in items)
            {
                x.StringObject(item.Name);
                x.Object(typeof(ItemContentReader));
                WriteAnimeInfo(x, item.Anime);
                x.Str(item.InfoText);
                x.Str(item.SetMemory);
                x.Str(item.SE);
                x.Int(item.GetCount);
                x.Int(item.MaxCount);
                x.Int(item.Price);
                x.Bool(false);
                x.Bool(item.ChangeSwitch != "");
                if (item.ChangeSwitch != "")
                {
                    x.Str(item.ChangeSwitch);
                    x.Bool(item.SwitchOn);
                }
                x.Bool(item.ChangeMemory != "");
                if (item.ChangeMemory != "")
                {
                    x.Str(item.ChangeMemory);
                    x.Bool(item.AddMemory);
                    x.Float(item.MemoryValue);
                }
                x.Int(item.ParamTypes.Length);
                for (int i = 0; i < item.ParamTypes.Length; i++)
                {
                    x.EnumObject(item.ParamTypes[i]);
                    x.Bool(true);
                    x.Float(item.Params[i]);
                }
                x.Int(1);
                x.EnumObject(StatusType.Wait);
                Frame[] frames = { new Frame { Gadget = new Area(0f, 0f, 100f, 100f), TileArea = new Area(0f, 0f, 100f, 100f) } };
                WriteFrames(x, frames, true);
            }
        }

        /// <summary>Writes one menu canvas (MenuCanvasData, read inline).</summary>
        private static void WriteMenuCanvas(Xnb x, MenuCanvas canvas)
        {
            x.Str(canvas.Name);
            x.Int(1);
            x.Int(1);
            x.Int(canvas.Cursors.Length);
            x.Int(1);

            x.Int(canvas.Parts.Length);
            foreach (PartLayout p in canvas.Parts)
            {
                x.Str(p.Code);
                x.EnumObject(p.Type);
                x.Str(p.Parts);
                x.Bool(p.Show);
                x.Vec2(p.Location.X, p.Location.Y);
                x.Vec2(p.Size.X, p.Size.Y);
                x.Byte(0);
                x.Bool(false);
                switch (p.Type)
                {
                    case PartsType.Window:
                    case PartsType.Button:
                        x.Str(p.Text);
                        x.Str(p.Font);
                        x.EnumObject(p.Position);
                        x.PointObject(0, 0);
                        if (p.Type == PartsType.Button)
                        {
                            x.EnumObject(p.LinkButton);
                        }
                        break;
                    case PartsType.Number:
                        x.Str(p.Memory);
                        x.Str(p.Font);
                        x.EnumObject(p.Position);
                        x.PointObject(0, 0);
                        x.Bool(p.ZeroSet);
                        x.Bool(p.Comma);
                        x.Bool(p.Place > 0);
                        if (p.Place > 0)
                        {
                            x.Int(p.Place);
                        }
                        break;
                    case PartsType.Image:
                        x.Str(p.Text);
                        x.Str(p.Font);
                        x.Bool(false);
                        break;
                    case PartsType.HMeter:
                    case PartsType.VMeter:
                        x.Str(p.Memory);
                        x.Str(p.MaxMemory);
                        break;
                }
            }

            x.DictionaryStart(typeof(Dictionary<string, ItemLayoutData>), canvas.Items.Length);
            foreach (ItemLayout i in canvas.Items)
            {
                x.StringObject(i.Code);
                x.Object(typeof(ItemLayoutContentReader));
                x.Str(i.Item);
                x.Bool(true);
                x.Vec2(i.Location.X, i.Location.Y);
                x.Byte(0);
                x.Bool(false);
                x.Str(TextFont);
                x.Bool(true);
                x.Vec2(28f, 0f);
                x.Str(NumberFont);
                x.Bool(false);
                x.Bool(i.ShowPrice);
                if (i.ShowPrice)
                {
                    x.Vec2(360f, 2f);
                }
                x.Bool(i.ShowCount);
                if (i.ShowCount)
                {
                    x.Vec2(440f, 2f);
                }
                x.Bool(false);
                x.Int(0);
            }

            x.DictionaryStart(typeof(Dictionary<string, CursorLayoutData>), canvas.Cursors.Length);
            foreach (CursorLayout c in canvas.Cursors)
            {
                x.StringObject(c.Code);
                x.Object(typeof(CursorLayoutContentReader));
                x.Str(c.Cursor);
                x.Bool(true);
                x.Vec2(0f, 0f);
                x.Str(c.Memory);
                for (int i = 0; i < 2; i++)
                {
                    x.EnumObject(ChangeSpeedType.CutTime);
                    x.Float(0f);
                    x.PointObject(1, 1);
                }
                x.EnumObject(c.Init);
                x.EnumObject(c.InitButton);
                x.Bool(false);
                x.Bool(false);
                x.Bool(false);
                x.Bool(c.ForShop);
                x.ListStart(typeof(List<string>), c.Group.Length);
                foreach (string name in c.Group)
                {
                    x.StringObject(name);
                }
                x.EnumObject(ButtonType.Up);
                x.Int(-1);
                x.EnumObject(ButtonType.Down);
                x.Int(1);
                x.EnumObject(ButtonType.None);
                x.Int(0);
                x.EnumObject(ButtonType.None);
                x.Int(0);
                x.EnumObject(c.OK);
                x.EnumObject(c.Cancel);
                x.EnumObject(c.OKResult);
                if (c.OKResult == CursorResultType.SelectCursor)
                {
                    x.Str(c.Code);
                }
                x.EnumObject(c.CancelResult);
                if (c.CancelResult == CursorResultType.SelectCursor)
                {
                    x.Str(c.Code);
                }
            }
        }

        #endregion

        #region ProjectData.xnb

        /// <summary>
        /// The memories, in save order: the system memories the engine reads, the user memories, and RopesValue last
        /// (save files stop there).
        /// </summary>
        private static readonly (string Name, MemoryType Type, float Init)[] Memories =
        {
            ("GameTime", MemoryType.GameTime, 300f),
            ("StageClear", MemoryType.StageClear, 0f),
            ("Score", MemoryType.Score, 0f),
            ("ScoreForExtend", MemoryType.ScoreForExtend, 1000f),
            ("ScoreForExtendAfter", MemoryType.ScoreForExtendAfter, 2000f),
            ("PlayerCntForScoreRate", MemoryType.PlayerCntForScoreRate, 0f),
            ("Coin", MemoryType.Coin, 20f),
            ("CoinMaxValue", MemoryType.CoinMaxValue, 999f),
            ("PlayerCnt", MemoryType.PlayerCnt, 3f),
            ("PlayerCntMaxValue", MemoryType.PlayerCntMaxValue, 9f),
            ("SaveFileIdx", MemoryType.SaveFileIdx, 1f),
            ("SaveFileCopyIdx", MemoryType.SaveFileCopyIdx, 2f),
            ("Hp", MemoryType.Hp, 100f),
            ("MaxHp", MemoryType.MaxHp, 100f),
            ("Attack", MemoryType.Attack, 10f),
            ("MaxAttack", MemoryType.MaxAttack, 99f),
            ("Shot", MemoryType.Shot, 100f),
            ("MaxShot", MemoryType.MaxShot, 200f),
            ("Speed", MemoryType.Speed, 100f),
            ("MoveMaxSpeed", MemoryType.MoveMaxSpeed, 100f),
            ("MagicPoint", MemoryType.PlayerMagicPoint, 0f),
            ("MaxMagicPoint", MemoryType.PlayerMaxMagicPoint, 0f),
            ("AfterImageCnt", MemoryType.AfterImageCnt, 0f),
            ("Shoot", MemoryType.Shoot, 0f),
            ("FollowTime", MemoryType.FollowTime, 0f),
            ("Gravity", MemoryType.Gravity, 100f),
            ("MyHP", MemoryType.MyHP, 0f),
            ("Reduce", MemoryType.Reduce, 100f),
            ("BlinkTime", MemoryType.BlinkTime, 1.5f),
            ("GadgetLife", MemoryType.MoveSpeed, 0f),
            ("TitleCursor", MemoryType.User, 0f),
            ("FileCursor", MemoryType.User, 0f),
            ("PauseCursor", MemoryType.User, 0f),
            ("ShopCursor", MemoryType.User, 1f),
            ("PotionCount", MemoryType.User, 0f),
            ("SwordCount", MemoryType.User, 0f),
            ("GoStage", MemoryType.User, 0f),
            ("Retry", MemoryType.User, 0f),
            ("RopesValue", MemoryType.RopesValue, 0f),
        };

        /// <summary>
        /// The switches, in save order: the system switches, the user switches, and Complete last.
        /// </summary>
        private static readonly (string Name, SwitchType Type, bool Init)[] Switches =
        {
            ("CoinToPlayer", SwitchType.CoinToPlayer, true),
            ("Reset", SwitchType.Reset, false),
            ("Save", SwitchType.Save, false),
            ("Load", SwitchType.Load, false),
            ("Delete", SwitchType.Delete, false),
            ("Copy", SwitchType.Copy, false),
            ("CopyMy", SwitchType.CopyMy, false),
            ("UseOption", SwitchType.UseOption, false),
            ("Exit", SwitchType.User, false),
            ("EWTTRIAL", SwitchType.User, false),
            ("PRIVARIOTrial", SwitchType.User, false),
            ("StageGoal", SwitchType.User, false),
            ("Complete", SwitchType.Complete, false),
        };

        /// <summary>
        /// The SEs: system SEs by type, the others User. RumblePower is in percent (the engine's scale, 0..100).
        /// </summary>
        private static readonly (string Name, SEType Type, float RumbleTime, float RumblePower)[] SEs =
        {
            ("CursorUp", SEType.BenchmarkUp, 0f, 0f),
            ("CursorDown", SEType.BenchmarkDown, 0f, 0f),
            ("OK", SEType.User, 0f, 0f),
            ("Cancel", SEType.User, 0f, 0f),
            ("Unable", SEType.Unable, 0f, 0f),
            ("CoinUp", SEType.CoinUp, 0f, 0f),
            ("PlayerCntUp", SEType.PlayerCntUp, 0f, 0f),
            ("Damage", SEType.User, 0f, 0f),
            ("Rumble", SEType.User, 0.3f, 80f),
        };

        /// <summary>
        /// Writes Content/ProjectData.xnb (ProjectContentReader).
        /// </summary>
        private static void WriteProjectData(string contentDir)
        {
            Xnb x = new Xnb();
            x.Object(typeof(ProjectContentReader));
            x.Str(StartPlugIn);
            x.Str(StartCanvas);
            x.Str(StartLink);
            x.Bool(true);

            // MaterialData
            x.DictionaryStart(typeof(Dictionary<string, TextItem>), Texts.Count);
            foreach (string name in Texts.Keys)
            {
                x.StringObject(name);
                x.Object(typeof(TextItemContentReader));
                x.Int(0);
                x.Int(4);
            }
            x.DictionaryStart(typeof(Dictionary<string, BGMItem>), BGMCues.Length);
            foreach (BGMCue cue in BGMCues)
            {
                x.StringObject(cue.Name);
                x.Object(typeof(BGMItemContentReader));
            }
            x.DictionaryStart(typeof(Dictionary<string, SEItem>), SEs.Length);
            foreach (var se in SEs)
            {
                x.StringObject(se.Name);
                x.Object(typeof(SEItemContentReader));
                x.EnumObject(se.Type);
                x.Float(se.RumbleTime);
                x.Float(se.RumblePower);
            }
            x.DictionaryStart(typeof(Dictionary<string, ReverbType>), 0);
            x.DictionaryStart(typeof(Dictionary<string, MemoryItem>), Memories.Length);
            foreach (var memory in Memories)
            {
                x.StringObject(memory.Name);
                x.Object(typeof(MemoryItemContentReader));
                x.EnumObject(memory.Type);
                x.Float(memory.Init);
            }
            x.DictionaryStart(typeof(Dictionary<string, SwitchItem>), Switches.Length);
            foreach (var sw in Switches)
            {
                x.StringObject(sw.Name);
                x.Object(typeof(SwitchItemContentReader));
                x.EnumObject(sw.Type);
                x.Bool(sw.Init);
            }

            // MenuData
            WritePartsDic(x, PartsList);
            WriteCursorDic(x, CursorList);
            WriteItemDic(x, ItemList);
            MenuCanvas[] menus = MenuCanvases();
            x.Int(menus.Length);
            foreach (MenuCanvas menu in menus)
            {
                WriteMenuCanvas(x, menu);
            }

            // Flowchart links: plug-in type name -> canvas name -> link name.
            FlowLink[] links = FlowLinks();
            List<string> plugIns = new List<string>();
            foreach (FlowLink link in links)
            {
                if (!plugIns.Contains(link.PlugIn))
                {
                    plugIns.Add(link.PlugIn);
                }
            }
            x.DictionaryStart(typeof(Dictionary<string, Dictionary<string, Dictionary<string, FlowchartLinkData>>>), plugIns.Count);
            foreach (string plugIn in plugIns)
            {
                List<string> canvases = new List<string>();
                foreach (FlowLink link in links)
                {
                    if (link.PlugIn == plugIn && !canvases.Contains(link.Canvas))
                    {
                        canvases.Add(link.Canvas);
                    }
                }
                x.StringObject(plugIn);
                x.DictionaryStart(typeof(Dictionary<string, Dictionary<string, FlowchartLinkData>>), canvases.Count);
                foreach (string canvas in canvases)
                {
                    FlowLink[] canvasLinks = System.Array.FindAll(links, l => l.PlugIn == plugIn && l.Canvas == canvas);
                    x.StringObject(canvas);
                    x.DictionaryStart(typeof(Dictionary<string, FlowchartLinkData>), canvasLinks.Length);
                    foreach (FlowLink link in canvasLinks)
                    {
                        x.StringObject(link.Name);
                        WriteFlowLink(x, link);
                    }
                }
            }
            x.Save(Path.Combine(contentDir, "ProjectData.xnb"));
        }

        /// <summary>
        /// The flowchart links, keyed by their target canvas: the start link, and one per canvas branch target.
        /// </summary>
        private static FlowLink[] FlowLinks()
        {
            BGMEffectType changeAtBegin = BGMEffectType.Change | BGMEffectLinkType.Begin;
            BGMEffectType stopAtBegin = BGMEffectType.Stop | BGMEffectLinkType.Begin;
            return new FlowLink[]
            {
                new FlowLink
                {
                    PlugIn = "Top2D", Canvas = "Title", Name = "Start",
                    After = new Effect { BGM = changeAtBegin, BGMName = "TitleBGM", Memory1 = "TitleCursor", Memory2 = "FileCursor" },
                },
                new FlowLink
                {
                    PlugIn = "Top2D", Canvas = "Title", Name = "Back",
                    Before = new Effect { SE = "Cancel" },
                    After = new Effect { BGM = changeAtBegin, BGMName = "TitleBGM", Memory1 = "TitleCursor", Memory2 = "FileCursor" },
                },
                new FlowLink
                {
                    PlugIn = "Top2D", Canvas = "Intro", Name = "NewGame",
                    Before = new Effect { SE = "OK", BGM = stopAtBegin },
                    After = new Effect(),
                },
                new FlowLink
                {
                    PlugIn = "Top2D", Canvas = "LoadMenu", Name = "Load",
                    Before = new Effect { SE = "OK" },
                    After = new Effect { Memory1 = "FileCursor" },
                },
                new FlowLink
                {
                    PlugIn = "Top2D", Canvas = "Quit", Name = "Quit",
                    Before = new Effect { SE = "OK", BGM = stopAtBegin },
                    After = new Effect(),
                },
                new FlowLink
                {
                    PlugIn = "Top2D", Canvas = "TrialNotice", Name = "Trial",
                    After = new Effect(),
                },
                new FlowLink
                {
                    PlugIn = "Top2D", Canvas = "Town", Name = "Enter",
                    After = new Effect { BGM = changeAtBegin, BGMName = "TitleBGM", Memory1 = "GoStage", Memory2 = "Retry" },
                },
                new FlowLink
                {
                    PlugIn = "Top2D", Canvas = "StageClear", Name = "Clear",
                    Before = new Effect { Wipe = WipeEffectType.White, BGM = stopAtBegin },
                    After = new Effect { BGM = changeAtBegin, BGMName = "JingleBGM" },
                },
                new FlowLink
                {
                    PlugIn = "Gravity", Canvas = "Stage1", Name = "Start",
                    Before = new Effect { Wipe = WipeEffectType.White, SE = "OK" },
                    After = new Effect { Wipe = WipeEffectType.White, BGM = changeAtBegin, BGMName = "StageBGM", Memory1 = "GoStage", Memory2 = "Retry" },
                },
                new FlowLink
                {
                    PlugIn = "Gravity", Canvas = "Stage1", Name = "Retry",
                    After = new Effect { Memory1 = "Retry", Memory2 = "Hp", Value2 = 100f },
                },
            };
        }

        #endregion

        #region Menus

        /// <summary>The looks of the menu parts.</summary>
        private static readonly Parts[] PartsList =
        {
            new Parts
            {
                Name = "WindowPanel", Type = PartsType.Window, Anime = new AnimeInfo { Texture = "Panel" }, Border = 4,
                Font = TextFont, Position = PositionType.Center,
                Statuses = new[] { new Status(StatusType.None, Still(0, 0)), new Status(StatusType.Wait, Still(0, 0)) },
            },
            new Parts
            {
                Name = "ButtonPanel", Type = PartsType.Button, Anime = new AnimeInfo { Texture = "Button", Divide = new Point(2, 1) },
                Border = 4, Font = TextFont,
                Statuses = new[]
                {
                    new Status(StatusType.Wait, Still(0, 0)), new Status(StatusType.None, Still(0, 0)),
                    new Status(StatusType.Select, Still(1, 0)), new Status(StatusType.Selected, Still(1, 0)),
                },
            },
            new Parts
            {
                Name = "Label", Type = PartsType.Window, Font = TextFont,
                Statuses = new[] { new Status(StatusType.Wait, Still(0, 0)) },
            },
            new Parts
            {
                Name = "MeterBar", Type = PartsType.HMeter, Anime = new AnimeInfo { Texture = "MeterBar" },
                Statuses = new[] { new Status(StatusType.Wait, Still(0, 0)) },
            },
            new Parts
            {
                Name = "IconImage", Type = PartsType.Image, Anime = new AnimeInfo { Texture = "Icon" },
                Statuses = new[] { new Status(StatusType.Wait, Still(0, 0)) },
            },
        };

        /// <summary>The looks of the cursors: an arrow left of the selected entry.</summary>
        private static readonly Cursor[] CursorList =
        {
            new Cursor
            {
                Name = "Arrow", Anime = new AnimeInfo { Texture = "Cursor" },
                Statuses = new[]
                {
                    new Status(StatusType.None, new[] { new Frame { OffsetX = -150f, OffsetY = 50f } }),
                    new Status(StatusType.Wait, new[] { new Frame { OffsetX = -150f, OffsetY = 50f } }),
                },
            },
        };

        /// <summary>
        /// The items: things to buy, pick up and use, and menu actions (save, copy, delete, load) whose use turns a
        /// system switch on after setting the save file index.
        /// </summary>
        private static readonly Item[] ItemList =
        {
            new Item
            {
                Name = "Potion", Anime = new AnimeInfo { Texture = "Potion" }, InfoText = "PotionInfo", SetMemory = "PotionCount",
                SE = "OK", GetCount = 1, MaxCount = 9, Price = 10,
                ParamTypes = new[] { StatusParamType.Hp }, Params = new[] { 30f },
            },
            new Item
            {
                Name = "Sword", Anime = new AnimeInfo { Texture = "Sword" }, InfoText = "SwordInfo", SetMemory = "SwordCount",
                SE = "OK", GetCount = 1, MaxCount = 3, Price = 30,
                ParamTypes = new[] { StatusParamType.Attack }, Params = new[] { 5f },
            },
            new Item
            {
                Name = "Coin", Anime = new AnimeInfo { Texture = "Coin", Character = true },
                ParamTypes = new[] { StatusParamType.Coin }, Params = new[] { 10f },
            },
            new Item
            {
                Name = "Heart", Anime = new AnimeInfo { Texture = "Heart", Character = true },
                ParamTypes = new[] { StatusParamType.Hp }, Params = new[] { 20f },
            },
            new Item
            {
                Name = "CoinBag", Anime = new AnimeInfo { Texture = "Icon", Character = true },
                ParamTypes = new[] { StatusParamType.Coin }, Params = new[] { 80f },
            },
            new Item
            {
                Name = "SaveAction", InfoText = "SaveInfo", SE = "OK",
                ChangeSwitch = "Save", ChangeMemory = "SaveFileIdx", MemoryValue = 1f,
            },
            new Item
            {
                Name = "CopyAction", InfoText = "CopyInfo", SE = "OK",
                ChangeSwitch = "Copy", ChangeMemory = "SaveFileIdx", MemoryValue = 1f,
            },
            new Item
            {
                Name = "DeleteAction", InfoText = "DeleteInfo", SE = "OK",
                ChangeSwitch = "Delete", ChangeMemory = "SaveFileIdx", MemoryValue = 2f,
            },
            new Item
            {
                Name = "LoadSlot1", InfoText = "LoadSlot1", SE = "OK",
                ChangeSwitch = "Load", ChangeMemory = "SaveFileIdx", MemoryValue = 1f,
            },
            new Item
            {
                Name = "LoadSlot2", InfoText = "LoadSlot2", SE = "OK",
                ChangeSwitch = "Load", ChangeMemory = "SaveFileIdx", MemoryValue = 2f,
            },
            new Item
            {
                Name = "LoadSlot3", InfoText = "LoadSlot3", SE = "OK",
                ChangeSwitch = "Load", ChangeMemory = "SaveFileIdx", MemoryValue = 3f,
            },
        };

        /// <summary>A Window part.</summary>
        private static PartLayout Window(string code, string parts, string text, float x, float y, float width, float height)
        {
            return new PartLayout
            {
                Code = code, Type = PartsType.Window, Parts = parts, Text = text, Font = TextFont,
                Location = new Vector2(x, y), Size = new Vector2(width, height),
            };
        }

        /// <summary>The panel of the pause menu, its title at the top.</summary>
        private static PartLayout PauseBack()
        {
            PartLayout back = Window("PauseBack", "WindowPanel", "PauseTitle", 380f, 200f, 520f, 320f);
            back.Position = PositionType.CenterTop;
            return back;
        }

        /// <summary>A text-only Window part, left aligned.</summary>
        private static PartLayout Label(string code, string text, float x, float y)
        {
            PartLayout label = Window(code, "Label", text, x, y, 160f, 30f);
            label.Position = PositionType.LeftTop;
            return label;
        }

        /// <summary>A Number part drawn with the image font.</summary>
        private static PartLayout Number(string code, string memory, float x, float y)
        {
            return new PartLayout
            {
                Code = code, Type = PartsType.Number, Parts = "Label", Memory = memory, Font = NumberFont,
                Position = PositionType.LeftTop, Location = new Vector2(x, y), Size = new Vector2(150f, 24f),
            };
        }

        /// <summary>
        /// The HUD of the action canvases: a window with a text, numbers bound to score (commas), coins (zero fill,
        /// 3 places), time and lives, an HP meter, an image, and a pause-style menu opened with Y.
        /// </summary>
        private static MenuCanvas HudMenu()
        {
            PartLayout score = Number("ScoreNumber", "Score", 140f, 618f);
            score.Comma = true;
            PartLayout coin = Number("CoinNumber", "Coin", 340f, 618f);
            coin.ZeroSet = true;
            coin.Place = 3;
            return new MenuCanvas
            {
                Name = "HudMenu",
                Parts = new[]
                {
                    Window("HudWindow", "WindowPanel", "HudWindow", 1000f, 580f, 150f, 64f),
                    Label("ScoreLabel", "HudScore", 140f, 586f),
                    score,
                    Label("CoinLabel", "HudCoins", 340f, 586f),
                    coin,
                    Label("TimeLabel", "HudTime", 480f, 586f),
                    Number("TimeNumber", "GameTime", 480f, 618f),
                    Label("LivesLabel", "HudLives", 620f, 586f),
                    Number("LivesNumber", "PlayerCnt", 620f, 618f),
                    Label("HpLabel", "HudHp", 760f, 586f),
                    new PartLayout
                    {
                        Code = "HpMeter", Type = PartsType.HMeter, Parts = "MeterBar", Memory = "Hp", MaxMemory = "MaxHp",
                        Location = new Vector2(760f, 622f), Size = new Vector2(200f, 16f),
                    },
                    new PartLayout
                    {
                        Code = "HudIcon", Type = PartsType.Image, Parts = "IconImage",
                        Location = new Vector2(1160f, 596f), Size = new Vector2(32f, 32f),
                    },
                    PauseBack(),
                },
                Items = new[]
                {
                    new ItemLayout { Code = "PausePotion", Item = "Potion", Location = new Vector2(440f, 290f), ShowCount = true },
                    new ItemLayout { Code = "PauseSword", Item = "Sword", Location = new Vector2(440f, 330f), ShowCount = true },
                    new ItemLayout { Code = "PauseSave", Item = "SaveAction", Location = new Vector2(440f, 370f) },
                    new ItemLayout { Code = "PauseCopy", Item = "CopyAction", Location = new Vector2(440f, 410f) },
                    new ItemLayout { Code = "PauseDelete", Item = "DeleteAction", Location = new Vector2(440f, 450f) },
                },
                Cursors = new[]
                {
                    new CursorLayout
                    {
                        Code = "PauseCursor", Cursor = "Arrow", Memory = "PauseCursor",
                        Init = InitActionType.Activation, InitButton = ButtonType.ButtonY,
                        Group = new[] { "PauseBack", "PausePotion", "PauseSword", "PauseSave", "PauseCopy", "PauseDelete" },
                        OKResult = CursorResultType.SelectCursor,
                    },
                },
            };
        }

        /// <summary>The menu canvases of the project.</summary>
        private static MenuCanvas[] MenuCanvases()
        {
            PartLayout[] hudParts = HudMenu().Parts;
            return new MenuCanvas[]
            {
                new MenuCanvas
                {
                    Name = "TitleMenu",
                    Parts = new[]
                    {
                        Window("TitleLabel", "Label", "GameTitle", 340f, 140f, 600f, 60f),
                        new PartLayout
                        {
                            Code = "NewGameButton", Type = PartsType.Button, Parts = "ButtonPanel", Text = "TitleNewGame", Font = TextFont,
                            Location = new Vector2(490f, 300f), Size = new Vector2(300f, 48f),
                        },
                        new PartLayout
                        {
                            Code = "LoadButton", Type = PartsType.Button, Parts = "ButtonPanel", Text = "TitleLoad", Font = TextFont,
                            Location = new Vector2(490f, 364f), Size = new Vector2(300f, 48f),
                        },
                        new PartLayout
                        {
                            Code = "QuitButton", Type = PartsType.Button, Parts = "ButtonPanel", Text = "TitleQuit", Font = TextFont,
                            Location = new Vector2(490f, 428f), Size = new Vector2(300f, 48f),
                        },
                        Window("TitleHelp", "WindowPanel", "TitleHelp", 390f, 540f, 500f, 50f),
                    },
                    Cursors = new[]
                    {
                        new CursorLayout
                        {
                            Code = "TitleCursor", Cursor = "Arrow", Memory = "TitleCursor",
                            Group = new[] { "TitleLabel", "NewGameButton", "LoadButton", "QuitButton" },
                        },
                    },
                },
                new MenuCanvas
                {
                    Name = "FileMenu",
                    Parts = new[] { Window("LoadLabel", "WindowPanel", "LoadTitle", 390f, 180f, 500f, 60f) },
                    Items = new[]
                    {
                        new ItemLayout { Code = "FileSlot1", Item = "LoadSlot1", Location = new Vector2(540f, 290f) },
                        new ItemLayout { Code = "FileSlot2", Item = "LoadSlot2", Location = new Vector2(540f, 340f) },
                        new ItemLayout { Code = "FileSlot3", Item = "LoadSlot3", Location = new Vector2(540f, 390f) },
                    },
                    Cursors = new[]
                    {
                        new CursorLayout
                        {
                            Code = "FileCursor", Cursor = "Arrow", Memory = "FileCursor",
                            Group = new[] { "LoadLabel", "FileSlot1", "FileSlot2", "FileSlot3" },
                        },
                    },
                },
                HudMenu(),
                new MenuCanvas
                {
                    Name = "ShopMenu",
                    Parts = new[]
                    {
                        Window("ShopLabel", "WindowPanel", "ShopWelcome", 240f, 160f, 800f, 60f),
                        hudParts[3], hudParts[4],
                    },
                    Items = new[]
                    {
                        new ItemLayout { Code = "ShopPotion", Item = "Potion", Location = new Vector2(420f, 250f), ShowPrice = true, ShowCount = true },
                        new ItemLayout { Code = "ShopSword", Item = "Sword", Location = new Vector2(420f, 290f), ShowPrice = true, ShowCount = true },
                    },
                    Cursors = new[]
                    {
                        new CursorLayout
                        {
                            Code = "ShopCursor", Cursor = "Arrow", Memory = "ShopCursor", ForShop = true, Cancel = ButtonType.None,
                            Group = new[] { "ShopLabel", "ShopPotion", "ShopSword" },
                        },
                    },
                },
                new MenuCanvas
                {
                    Name = "TrialMenu",
                    Parts = new[] { Window("TrialLabel", "WindowPanel", "TrialOnly", 240f, 300f, 800f, 80f) },
                },
                new MenuCanvas
                {
                    Name = "QuitMenu",
                    Parts = new[] { Window("QuitLabel", "WindowPanel", "QuitText", 440f, 320f, 400f, 80f) },
                },
                new MenuCanvas
                {
                    Name = "ClearMenu",
                    Parts = new[] { Window("ClearLabel", "WindowPanel", "StageClearText", 440f, 320f, 400f, 80f) },
                },
            };
        }

        #endregion

        #region Plug-in data

        /// <summary>
        /// One action of an animation (AnimeActionData): its texture and its statuses in face order
        /// (Right, Left, Down, Up).
        /// </summary>
        private class AnimeAction
        {
            public string Name;
            public AnimeInfo Info;
            public string[] StatusNames;
            public Frame[][] StatusFrames;
        }

        /// <summary>
        /// An action program (ActionProgramData): movement, what it changes, and its branches to other programs.
        /// </summary>
        private class Program
        {
            public string Name;
            public ActionBranch[] Branches = new ActionBranch[0];
            public string Action = "";
            public string Status = "";
            public DirType MoveDir = DirType.None;
            public bool Jump;
            public bool ToPlayer = false;
            public bool Freeway;
            public float MoveSpeed;
            public float JumpSpeed;
            public string ChangeMemory = "";
            public MemoryChangeType ChangeType = MemoryChangeType.Set;
            public float MemoryValue;
            public string MessageWindow = "";
            public string MessageText = "";
            public bool Destroy;
            public int Attack = -1;
            public string ChangeSwitch = "";
            public bool SwitchOn = true;
            public string SE = "";
            public string BGM = "";
        }

        /// <summary>
        /// A gadget (AnimeGadgetData): its programs, creation, movement, destruction and shot parameters.
        /// </summary>
        private class Gadget
        {
            public string Name;
            public Program[] Programs;
            public string Anime;
            public bool AlwaysActivity = true;
            public float ActivityRange = 2f;
            public bool AutoDestroy;
            public bool Overlap;
            public ushort Hp;
            public ushort Attack;
            public ushort DamageRate = 100;
            public Vector2 Move = new Vector2(4f, 4f);
            public float JumpPower = 12f;
            public float Gravity = 0.6f;
            public string Explosion = "";
            public uint Score;
            public string DropItem = "";
            public string ShotGadget = "";
        }

        /// <summary>Writes an AnimeData dictionary.</summary>
        private static void WriteAnimeDic(Xnb x, Dictionary<string, AnimeAction[]> animes)
        {
            x.DictionaryStart(typeof(Dictionary<string, AnimeData>), animes.Count);
            foreach (KeyValuePair<string, AnimeAction[]> anime in animes)
            {
                x.StringObject(anime.Key);
                x.Object(typeof(AnimeContentReader));
                x.DictionaryStart(typeof(Dictionary<string, AnimeActionData>), anime.Value.Length);
                foreach (AnimeAction action in anime.Value)
                {
                    x.StringObject(action.Name);
                    x.Object(typeof(AnimeActionContentReader));
                    WriteAnimeInfo(x, action.Info);
                    x.Int(action.StatusNames.Length);
                    for (int i = 0; i < action.StatusNames.Length; i++)
                    {
                        x.Str(action.StatusNames[i]);
                        WriteFrames(x, action.StatusFrames[i], true);
                    }
                }
            }
        }

        /// <summary>Writes an ActionProgramData object.</summary>
        private static void WriteProgram(Xnb x, Program p)
        {
            x.Object(typeof(ActionProgramContentReader));
            WriteActionBranches(x, p.Branches);
            x.Str(p.Action);
            x.Str(p.Status);
            x.EnumObject(p.MoveDir);
            x.Bool(p.Jump);
            x.Bool(p.ToPlayer);
            x.Bool(p.Freeway);
            x.Bool(false);
            x.Bool(false);
            x.Float(p.MoveSpeed);
            x.Float(p.JumpSpeed);
            x.Bool(p.ChangeMemory != "");
            if (p.ChangeMemory != "")
            {
                x.Str(p.ChangeMemory);
                x.EnumObject(p.ChangeType);
                x.Float(p.MemoryValue);
            }
            x.Bool(p.MessageText != "");
            if (p.MessageText != "")
            {
                x.Str(p.MessageWindow);
                x.Str(p.MessageText);
                x.Vec2(-300f, -170f);
                x.Vec2(600f, 100f);
            }
            x.Bool(p.Destroy);
            x.Bool(p.Attack >= 0);
            if (p.Attack >= 0)
            {
                x.Byte((byte)p.Attack);
            }
            x.Bool(false);
            x.Bool(p.ChangeSwitch != "");
            if (p.ChangeSwitch != "")
            {
                x.Bool(p.SwitchOn);
                x.Str(p.ChangeSwitch);
            }
            x.Bool(p.SE != "");
            if (p.SE != "")
            {
                x.Str(p.SE);
            }
            x.Bool(p.BGM != "");
            if (p.BGM != "")
            {
                x.Str(p.BGM);
            }
        }

        /// <summary>Writes an AnimeGadgetData dictionary.</summary>
        private static void WriteGadgetDic(Xnb x, Gadget[] gadgets)
        {
            x.DictionaryStart(typeof(Dictionary<string, AnimeGadgetData>), gadgets.Length);
            foreach (Gadget g in gadgets)
            {
                x.StringObject(g.Name);
                x.Object(typeof(AnimeGadgetContentReader));
                x.DictionaryStart(typeof(Dictionary<string, ActionProgramData>), g.Programs.Length);
                foreach (Program p in g.Programs)
                {
                    x.StringObject(p.Name);
                    WriteProgram(x, p);
                }
                // CreateParam
                x.Byte(1);
                x.Str(g.Anime);
                x.Str(g.Programs[0].Name);
                x.Bool(g.AlwaysActivity);
                if (!g.AlwaysActivity)
                {
                    x.Float(g.ActivityRange);
                }
                x.Bool(false);
                x.Bool(false);
                x.Bool(g.AutoDestroy);
                x.Bool(false);
                x.Bool(false);
                x.Bool(false);
                x.Bool(g.Overlap);
                x.DictionaryStart(typeof(Dictionary<byte, ushort>), 3);
                x.Byte((byte)StatusParamType.HitPoint);
                x.UShort(g.Hp);
                x.Byte((byte)StatusParamType.Attack);
                x.UShort(g.Attack);
                x.Byte((byte)StatusParamType.Damage);
                x.UShort(g.DamageRate);
                x.Str("");
                // MoveParam
                x.EnumObject(ControllerType.Player1);
                x.Bool(false);
                x.Vec2(g.Move.X, g.Move.Y);
                x.Vec2(0f, 0f);
                x.Vec2(0f, 0f);
                x.Vec2(g.Move.X, g.Move.Y);
                x.Float(g.JumpPower);
                x.Float(g.Gravity);
                // DestroyParam
                x.Str(g.Explosion);
                x.Bool(false);
                x.UInt(g.Score);
                x.Bool(false);
                x.Bool(false);
                x.Bool(g.DropItem != "");
                if (g.DropItem != "")
                {
                    x.ArrayStart(typeof(CreateData[]), 1);
                    x.Object(typeof(CreateContentReader));
                    x.Str(g.DropItem);
                    x.Float(100f);
                    x.Bool(false);
                }
                // ShotParam
                x.Bool(g.ShotGadget != "");
                if (g.ShotGadget != "")
                {
                    x.ArrayStart(typeof(ShotData[]), 1);
                    x.Object(typeof(ShotContentReader));
                    x.Str(g.ShotGadget);
                    x.Byte(0);
                    x.Bool(false);
                    x.Bool(false);
                    x.UShort(1);
                    x.Float(0f);
                    x.UShort(3);
                    x.EnumObject(ShotMoveType.Fly);
                    x.Bool(true);
                }
            }
        }

        /// <summary>
        /// A tile of the tile set (TileParam), keyed by its position in the set.
        /// </summary>
        private class TileKind
        {
            public Point Pos;
            public WallStyle Wall;
            public float AddHP;
            public bool TriggerTouch;
            public float TriggerTime = -1f;
            public Point Change;
            public string SE = "";
            public string ChangeSwitch = "";
            public string ChangeMemory = "";
            public float MemoryValue;
            public float AddCoin;
            public float AddScore;
        }

        /// <summary>The tile set of both plug-ins: walls, a damage tile, tiles that change on touch, time or switch.</summary>
        private static readonly TileKind[] TileKinds =
        {
            new TileKind { Pos = new Point(1, 0), Wall = WallStyle.Top | WallStyle.Bottom | WallStyle.Left | WallStyle.Right, Change = new Point(1, 0) },
            new TileKind { Pos = new Point(2, 0), Wall = WallStyle.Top | WallStyle.Bottom | WallStyle.Left | WallStyle.Right, Change = new Point(2, 0) },
            new TileKind { Pos = new Point(3, 0), Wall = WallStyle.Top, AddHP = -10f, SE = "Damage", Change = new Point(3, 0) },
            new TileKind
            {
                Pos = new Point(0, 1), Wall = WallStyle.Top | WallStyle.Bottom | WallStyle.Left | WallStyle.Right,
                TriggerTouch = true, Change = new Point(1, 1), SE = "OK", AddCoin = 10f, AddScore = 100f,
            },
            new TileKind { Pos = new Point(1, 1), Wall = WallStyle.Top | WallStyle.Bottom | WallStyle.Left | WallStyle.Right, Change = new Point(1, 1) },
            new TileKind { Pos = new Point(2, 1), TriggerTouch = true, Change = new Point(2, 1), ChangeMemory = "GoStage", MemoryValue = 1f },
            new TileKind { Pos = new Point(3, 1), TriggerTouch = true, Change = new Point(3, 1), ChangeSwitch = "StageGoal" },
            new TileKind { Pos = new Point(0, 2), Wall = WallStyle.Top, TriggerTime = 6f, Change = new Point(1, 2), SE = "Rumble" },
        };

        /// <summary>Writes the tile data dictionary (read inline) with one tile set named "Tiles".</summary>
        private static void WriteTiles(Xnb x)
        {
            x.Int(1);
            x.Str("Tiles");
            x.Str("Tiles");
            x.Int(3);
            x.Int(4);
            x.DictionaryStart(typeof(Dictionary<Point, TileParam>), TileKinds.Length);
            foreach (TileKind t in TileKinds)
            {
                x.PointRaw(t.Pos.X, t.Pos.Y);
                x.Object(typeof(TileParamContentReader));
                x.EnumObject(t.Wall);
                x.Float(t.AddHP);
                x.Bool(t.TriggerTouch);
                x.Str("");
                x.Bool(t.TriggerTime >= 0f);
                if (t.TriggerTime >= 0f)
                {
                    x.Float(t.TriggerTime);
                }
                x.PointObject(t.Change.X, t.Change.Y);
                x.Str(t.SE);
                x.Str("");
                x.Str(t.ChangeSwitch);
                if (t.ChangeSwitch != "")
                {
                    x.Bool(true);
                }
                x.Str(t.ChangeMemory);
                if (t.ChangeMemory != "")
                {
                    x.Float(t.MemoryValue);
                }
                x.Float(t.AddCoin);
                x.Float(t.AddScore);
            }
        }

        /// <summary>
        /// A gadget placed on a canvas layer (AnimeGadgetLayoutData, TextGadgetLayoutData or ItemGadgetLayoutData).
        /// </summary>
        private class Placed
        {
            public string Key;
            public string Object;
            public Vector2 Location;
            public char Kind = 'A';
            public string Course = "";
            public string CoursePoint = "";
        }

        /// <summary>
        /// A moving course (CourseGadgetLayoutData): its origin and points (time to the next point, offset).
        /// </summary>
        private class Course
        {
            public string Name;
            public Vector2 Location;
            public Vector2[] Points;
            public float PointTime = 2f;
        }

        /// <summary>
        /// A canvas (CanvasData) with one layer.
        /// </summary>
        private class Canvas
        {
            public string Name;
            public CanvasBranch[] Branches = new CanvasBranch[0];
            public int Width = 1280;
            public int Height = 720;
            public Color Background = Color.Black;
            public string Wallpaper = "";
            public string Menu = "";
            public string TileSet = "";
            public Dictionary<Point, Point> Tiles = new Dictionary<Point, Point>();
            public Placed[] Gadgets = new Placed[0];
            public string CameraWatch = "";
            public Course[] Courses = new Course[0];
        }

        /// <summary>Writes the CanvasData dictionary.</summary>
        private static void WriteCanvasDic(Xnb x, Canvas[] canvases)
        {
            x.DictionaryStart(typeof(Dictionary<string, CanvasData>), canvases.Length);
            foreach (Canvas c in canvases)
            {
                x.StringObject(c.Name);
                x.Object(typeof(CanvasContentReader));
                WriteCanvasBranches(x, c.Branches);
                x.Int(c.Width);
                x.Int(c.Height);
                x.Rgba(c.Background);
                x.Str(c.Wallpaper);
                if (c.Wallpaper != "")
                {
                    x.EnumObject(WallpaperArrangeType.none);
                    x.Float(0.5f);
                    x.Float(45f);
                }
                x.Str(c.Menu);
                x.Str(c.TileSet);

                x.ArrayStart(typeof(CanvasLayerData[]), 1);
                x.Object(typeof(CanvasLayerContentReader));
                x.Float(100f);
                x.DictionaryStart(typeof(Dictionary<Point, Point>), c.Tiles.Count);
                foreach (KeyValuePair<Point, Point> tile in c.Tiles)
                {
                    x.PointRaw(tile.Key.X, tile.Key.Y);
                    x.PointRaw(tile.Value.X, tile.Value.Y);
                }
                x.DictionaryStart(typeof(Dictionary<string, GadgetLayoutData>), c.Gadgets.Length);
                foreach (Placed g in c.Gadgets)
                {
                    x.StringObject(g.Key);
                    switch (g.Kind)
                    {
                        case 'T': x.Object(typeof(TextGadgetLayoutContentReader)); break;
                        case 'I': x.Object(typeof(ItemGadgetLayoutContentReader)); break;
                        default: x.Object(typeof(AnimeGadgetLayoutContentReader)); break;
                    }
                    x.Str(g.Object);
                    x.Bool(true);
                    x.Vec2(g.Location.X, g.Location.Y);
                    x.Rgba(Color.White);
                    x.Str(g.Course);
                    x.Str(g.CoursePoint);
                    switch (g.Kind)
                    {
                        case 'T':
                            x.Str(TextFont);
                            x.Vec2(900f, 40f);
                            x.Rgba(Color.White);
                            break;
                        case 'I':
                            break;
                        default:
                            x.Str("");
                            break;
                    }
                }
                x.DictionaryStart(typeof(Dictionary<string, CameraGadgetLayoutData>), c.CameraWatch == "" ? 0 : 1);
                if (c.CameraWatch != "")
                {
                    x.StringObject("Camera");
                    x.Object(typeof(CameraGadgetLayoutContentReader));
                    x.Str(c.CameraWatch);
                    x.Bool(true);
                    x.Vec2(0f, 0f);
                    x.Rgba(Color.White);
                    x.Str("");
                    x.Str("");
                    x.RectangleObject(0, 0, c.Width / 1280, c.Height / 720);
                }

                x.DictionaryStart(typeof(Dictionary<string, CourseGadgetLayoutData>), c.Courses.Length);
                foreach (Course course in c.Courses)
                {
                    x.StringObject(course.Name);
                    x.Object(typeof(CourseGadgetLayoutContentReader));
                    x.Vec2(course.Location.X, course.Location.Y);
                    x.EnumObject(CourseType.Line);
                    x.Bool(true);
                    x.Bool(false);
                    x.Int(-1);
                    x.Str("");
                    x.DictionaryStart(typeof(Dictionary<string, CoursePointData>), course.Points.Length);
                    for (int i = 0; i < course.Points.Length; i++)
                    {
                        x.StringObject("P" + i);
                        x.Object(typeof(CoursePointContentReader));
                        x.Float(course.PointTime);
                        x.Vec2(course.Points[i].X, course.Points[i].Y);
                        x.Float(0f);
                    }
                }
            }
        }

        /// <summary>
        /// A door: a pair of canvas link areas, both ways (LinkCanvasLocationParam and the link effects).
        /// </summary>
        private class Door
        {
            public string CanvasA;
            public Rectangle AreaA;
            public string CanvasB;
            public Rectangle AreaB;
            public string BGMToB = "";
            public string BGMToA = "";
        }

        /// <summary>Writes one link side's location.</summary>
        private static void WriteLinkLocation(Xnb x, string canvas, Rectangle area)
        {
            x.Object(typeof(LinkCanvasLocationParamContentReader));
            x.Byte(1);
            x.Vec2(area.X, area.Y);
            x.Vec2(area.Width, area.Height);
            x.Bool(false);
            x.Str(canvas);
        }

        /// <summary>Writes one direction of a door: the before and after effects (fade to black; a BGM change on arrival).</summary>
        private static void WriteDoorEffects(Xnb x, string bgm)
        {
            x.Object(typeof(LinkBeforeCanvasEffectParamContentReader));
            WriteCanvasEffectBase(x, new Effect { SE = "OK" });
            x.Str("");
            x.EnumObject(ButtonType.None);
            WriteCanvasEffect(x, new Effect { BGM = bgm == "" ? BGMEffectType.None : BGMEffectType.Change | BGMEffectLinkType.Begin, BGMName = bgm });
        }

        /// <summary>Writes the canvas links (read inline): the count of one-way links, then the pairs.</summary>
        private static void WriteDoors(Xnb x, Door[] doors)
        {
            x.Int(doors.Length * 2);
            if (doors.Length == 0)
            {
                return;
            }
            x.Int(doors.Length);
            foreach (Door door in doors)
            {
                WriteLinkLocation(x, door.CanvasA, door.AreaA);
                WriteLinkLocation(x, door.CanvasB, door.AreaB);
                WriteDoorEffects(x, door.BGMToB);
                WriteDoorEffects(x, door.BGMToA);
            }
        }

        /// <summary>Writes a plug-in file: Content/PlugIn/Type&lt;name&gt;.xnb (PlugInContentReader).</summary>
        private static void WritePlugIn(string contentDir, string typeName, Dictionary<string, AnimeAction[]> animes,
            Gadget[] gadgets, string player, Canvas[] canvases, Door[] doors)
        {
            Xnb x = new Xnb();
            x.Object(typeof(PlugInContentReader));
            x.Str(typeName);
            WriteAnimeDic(x, animes);
            WriteGadgetDic(x, gadgets);
            x.Str(player);
            WriteTiles(x);
            WriteCanvasDic(x, canvases);
            WriteDoors(x, doors);
            x.UShort(Tile);
            x.UShort(Tile);
            bool sword = player != "";
            x.DictionaryStart(typeof(Dictionary<string, ItemLinkData>), sword ? 1 : 0);
            if (sword)
            {
                x.StringObject("Sword");
                x.Object(typeof(ItemLinkContentReader));
                x.Str("SwordGadget");
                x.Byte(0);
                x.EnumObject(Connect.None);
            }
            x.Save(Path.Combine(contentDir, "PlugIn", "Type" + typeName + ".xnb"));
        }

        #endregion

        #region The two plug-ins

        /// <summary>An animation action with Right and Left statuses showing one pattern (Left mirrored).</summary>
        private static AnimeAction TwoWay(string name, string texture, Point divide, Point pattern, Area gadget, Area tile, Area attack, int connects)
        {
            Frame right = new Frame { Pattern = pattern, Gadget = gadget, TileArea = tile, Attack = attack, Connects = connects };
            Frame left = new Frame
            {
                Pattern = pattern, Gadget = gadget, TileArea = tile, Attack = attack, Connects = connects, Reverse = ReverseStyle.Horz,
            };
            return new AnimeAction
            {
                Name = name,
                Info = new AnimeInfo { Texture = texture, Divide = divide, Character = true },
                StatusNames = new[] { "Right", "Left" },
                StatusFrames = new[] { new[] { right }, new[] { left } },
            };
        }

        /// <summary>The animations both plug-ins use.</summary>
        private static Dictionary<string, AnimeAction[]> Animes()
        {
            Area body = new Area(10f, 5f, 80f, 95f);
            Area feet = new Area(15f, 0f, 70f, 100f);
            Area whole = new Area(0f, 0f, 100f, 100f);
            return new Dictionary<string, AnimeAction[]>
            {
                {
                    "HeroAnime", new[]
                    {
                        TwoWay("Body", "Hero", new Point(2, 1), new Point(0, 0), body, feet, null, 4),
                        TwoWay("Shoot", "Hero", new Point(2, 1), new Point(1, 0), body, feet, null, 4),
                    }
                },
                { "NpcAnime", new[] { TwoWay("Body", "Npc", new Point(1, 1), new Point(0, 0), whole, feet, null, 0) } },
                { "EnemyAnime", new[] { TwoWay("Walk", "Enemy", new Point(2, 1), new Point(0, 0), body, feet, whole, 0) } },
                { "BulletAnime", new[] { TwoWay("Fly", "Bullet", new Point(1, 1), new Point(0, 0), whole, null, whole, 0) } },
                { "PlatformAnime", new[] { TwoWay("Still", "Platform", new Point(1, 1), new Point(0, 0), whole, null, null, 0) } },
                { "SwordAnime", new[] { TwoWay("Hold", "Sword", new Point(1, 1), new Point(0, 0), null, null, whole, 0) } },
                {
                    "ExplosionAnime", new[]
                    {
                        new AnimeAction
                        {
                            Name = "Boom",
                            Info = new AnimeInfo { Texture = "Explosion", Character = true, LoopCount = 0 },
                            StatusNames = new[] { "Right" },
                            StatusFrames = new[]
                            {
                                new[]
                                {
                                    new Frame { Time = 0.2f, SE = "Rumble" },
                                    new Frame { Time = 0.2f, Color = new Color(255, 255, 255, 128) },
                                },
                            },
                        },
                    }
                },
                {
                    "NoAnime", new[]
                    {
                        new AnimeAction
                        {
                            Name = "None", Info = new AnimeInfo(), StatusNames = new[] { "Right" }, StatusFrames = new[] { Still(0, 0) },
                        },
                    }
                },
            };
        }

        /// <summary>An action branch on one button (pressed this frame).</summary>
        private static ActionBranch OnButton(ButtonType button, string target)
        {
            return new ActionBranch { Buttons = new[] { button }, Target = target };
        }

        /// <summary>An invisible gadget whose only program turns a switch on or off when the canvas starts.</summary>
        private static Gadget Switcher(string name, string switchName, bool on)
        {
            return new Gadget
            {
                Name = name, Anime = "NoAnime", Overlap = true,
                Programs = new[] { new Program { Name = "Set", Action = "None", Status = "Right", ChangeSwitch = switchName, SwitchOn = on } },
            };
        }

        /// <summary>The gadgets shared by both plug-ins: explosion, bullet, sword, NPC, enemy, lift, switchers.</summary>
        private static List<Gadget> CommonGadgets()
        {
            return new List<Gadget>
            {
                new Gadget
                {
                    Name = "Explosion", Anime = "ExplosionAnime", Overlap = true,
                    Programs = new[]
                    {
                        new Program
                        {
                            Name = "Boom", Action = "Boom", Status = "Right",
                            Branches = new[] { new ActionBranch { EndAnime = true, Target = "Gone" } },
                        },
                        new Program { Name = "Gone", Action = "Boom", Status = "Right", Destroy = true },
                    },
                },
                new Gadget
                {
                    Name = "Bullet", Anime = "BulletAnime", Overlap = true, AutoDestroy = true, Hp = 1, Attack = 10,
                    Move = new Vector2(10f, 10f),
                    Programs = new[]
                    {
                        new Program
                        {
                            Name = "Fly", Action = "Fly", Status = "Right", MoveSpeed = 100f,
                            Branches = new[]
                            {
                                new ActionBranch { HitWall = true, Target = "Vanish" },
                                new ActionBranch { OutOfCamera = true, Target = "Vanish" },
                                new ActionBranch { Time = 1.5f, Target = "Vanish" },
                            },
                        },
                        new Program { Name = "Vanish", Action = "Fly", Status = "Right", Destroy = true },
                    },
                },
                new Gadget
                {
                    Name = "SwordGadget", Anime = "SwordAnime", Overlap = true, Hp = 1, Attack = 5,
                    Programs = new[] { new Program { Name = "Hold", Action = "Hold", Status = "Right" } },
                },
                new Gadget
                {
                    Name = "Npc", Anime = "NpcAnime", Hp = 999,
                    Programs = new[]
                    {
                        new Program
                        {
                            Name = "Idle", Action = "Body", Status = "Left",
                            Branches = new[]
                            {
                                new ActionBranch { And = true, HitPlayer = true, Buttons = new[] { ButtonType.ButtonA }, Target = "Greet" },
                            },
                        },
                        new Program
                        {
                            Name = "Greet", Action = "Body", Status = "Left",
                            Branches = new[] { new ActionBranch { Time = 0.3f, Target = "Talk" } },
                        },
                        new Program
                        {
                            Name = "Talk", Action = "Body", Status = "Left", MessageWindow = "WindowPanel", MessageText = "NpcMessage",
                            Branches = new[] { new ActionBranch { Time = 0.2f, Target = "Idle" } },
                        },
                    },
                },
                new Gadget
                {
                    Name = "Slime", Anime = "EnemyAnime", AlwaysActivity = false, ActivityRange = 1f, AutoDestroy = true,
                    Hp = 20, Attack = 10, Move = new Vector2(2f, 2f), Explosion = "Explosion", Score = 500, DropItem = "Heart",
                    Programs = new[]
                    {
                        new Program
                        {
                            Name = "WalkLeft", Action = "Walk", Status = "Left", MoveDir = DirType.Left, MoveSpeed = 100f, JumpSpeed = 100f,
                            Branches = new[] { new ActionBranch { HitWall = true, Target = "WalkRight" } },
                        },
                        new Program
                        {
                            Name = "WalkRight", Action = "Walk", Status = "Right", MoveDir = DirType.Right, MoveSpeed = 100f, JumpSpeed = 100f,
                            Branches = new[] { new ActionBranch { HitWall = true, Target = "WalkLeft" } },
                        },
                    },
                },
                new Gadget
                {
                    Name = "Lift", Anime = "PlatformAnime", Hp = 999,
                    Programs = new[] { new Program { Name = "Ride", Action = "Still", Status = "Right" } },
                },
                Switcher("ResetSwitcher", "Reset", true),
                Switcher("ExitSwitcher", "Exit", true),
                Switcher("GoalSwitcher", "StageGoal", false),
            };
        }

        /// <summary>The player of the Top2D plug-in: walks in four directions.</summary>
        private static Gadget TownHero()
        {
            return new Gadget
            {
                Name = "Hero", Anime = "HeroAnime", Hp = 100, Attack = 10,
                Programs = new[] { new Program { Name = "Walk", Action = "Body", Status = "Right", Freeway = true, MoveSpeed = 100f } },
            };
        }

        /// <summary>The player of the Gravity plug-in: walks, jumps (A), shoots (B) and dies at zero HP.</summary>
        private static Gadget StageHero()
        {
            ActionBranch dead = new ActionBranch { ZeroHP = true, Target = "Dead" };
            return new Gadget
            {
                Name = "Hero", Anime = "HeroAnime", Hp = 100, Attack = 10, JumpPower = 13f, Gravity = 0.6f, ShotGadget = "Bullet",
                Programs = new[]
                {
                    new Program
                    {
                        Name = "Stand", Action = "Body", Status = "Right", Freeway = true, MoveSpeed = 100f, JumpSpeed = 100f,
                        Branches = new[]
                        {
                            dead,
                            new ActionBranch { And = true, Buttons = new[] { ButtonType.ButtonA }, Floor = true, Target = "Jump" },
                            OnButton(ButtonType.ButtonB, "Shoot"),
                        },
                    },
                    new Program
                    {
                        Name = "Jump", Action = "Body", Status = "Right", Freeway = true, Jump = true, MoveSpeed = 100f, JumpSpeed = 100f,
                        Branches = new[]
                        {
                            dead,
                            new ActionBranch { And = true, Time = 0.2f, Floor = true, Target = "Stand" },
                            OnButton(ButtonType.ButtonB, "Shoot"),
                        },
                    },
                    new Program
                    {
                        Name = "Shoot", Action = "Shoot", Status = "Right", Freeway = true, MoveSpeed = 100f, JumpSpeed = 100f, Attack = 0, SE = "Rumble",
                        Branches = new[] { dead, new ActionBranch { Time = 0.25f, Target = "Stand" } },
                    },
                    new Program
                    {
                        Name = "Dead", Action = "Body", Status = "Right", JumpSpeed = 100f, Destroy = true,
                        ChangeMemory = "Retry", MemoryValue = 1f,
                    },
                },
            };
        }

        /// <summary>A canvas branch on a memory compared with a value.</summary>
        private static CanvasBranch OnMemory(string memory, CompareType compare, float value, string plugIn, string canvas, string link)
        {
            return new CanvasBranch { Memory = memory, Compare = compare, Value = value, PlugIn = plugIn, Canvas = canvas, Link = link };
        }

        /// <summary>Walls around a canvas of the given size in tiles.</summary>
        private static Dictionary<Point, Point> Border(int columns, int lines)
        {
            Dictionary<Point, Point> tiles = new Dictionary<Point, Point>();
            Point wall = new Point(2, 0);
            for (int c = 0; c < columns; c++)
            {
                tiles[new Point(c, 2)] = wall;
                tiles[new Point(c, lines - 2)] = wall;
            }
            for (int l = 2; l < lines - 1; l++)
            {
                tiles[new Point(2, l)] = wall;
                tiles[new Point(columns - 3, l)] = wall;
            }
            return tiles;
        }

        /// <summary>
        /// Writes PlugIn/TypeTop2D.xnb: title, load menu, quit, intro, trial notice, town, shop room, stage clear.
        /// </summary>
        private static void WriteTop2D(string contentDir)
        {
            List<Gadget> gadgets = CommonGadgets();
            gadgets.Insert(0, TownHero());
            Dictionary<Point, Point> town = Border(40, 23);
            town.Remove(new Point(19, 2));
            town.Remove(new Point(20, 2));
            town[new Point(19, 3)] = new Point(2, 2);
            town[new Point(20, 3)] = new Point(2, 2);
            town[new Point(35, 10)] = new Point(2, 1);
            town[new Point(35, 11)] = new Point(2, 1);
            town[new Point(10, 7)] = new Point(0, 1);
            Dictionary<Point, Point> shop = Border(40, 23);
            shop[new Point(19, 19)] = new Point(2, 2);
            shop[new Point(20, 19)] = new Point(2, 2);

            Canvas[] canvases =
            {
                new Canvas
                {
                    Name = "Title", Background = new Color(16, 24, 64), Wallpaper = "Wallpaper", Menu = "TitleMenu",
                    Branches = new[]
                    {
                        OnMemory("TitleCursor", CompareType.Equal, 1f, "Top2D", "Intro", "NewGame"),
                        OnMemory("TitleCursor", CompareType.Equal, 2f, "Top2D", "LoadMenu", "Load"),
                        OnMemory("TitleCursor", CompareType.Equal, 3f, "Top2D", "Quit", "Quit"),
                    },
                },
                new Canvas
                {
                    Name = "LoadMenu", Background = new Color(20, 50, 60), Menu = "FileMenu",
                    Branches = new[]
                    {
                        OnMemory("FileCursor", CompareType.LargeEqual, 1f, "Top2D", "Town", "Enter"),
                        new CanvasBranch { Buttons = new[] { ButtonType.ButtonB }, PlugIn = "Top2D", Canvas = "Title", Link = "Back" },
                    },
                },
                new Canvas
                {
                    Name = "Quit", Background = new Color(40, 0, 0), Menu = "QuitMenu",
                    Gadgets = new[] { new Placed { Key = "Exit", Object = "ExitSwitcher", Location = new Vector2(640f, 360f) } },
                    Branches = new[] { new CanvasBranch { Time = 3f, PlugIn = "Top2D", Canvas = "Title", Link = "Back" } },
                },
                new Canvas
                {
                    Name = "Intro", Background = Color.Black,
                    Gadgets = new[] { new Placed { Key = "Reset", Object = "ResetSwitcher", Location = new Vector2(640f, 360f) } },
                    Branches = new[]
                    {
                        new CanvasBranch { Switch = "EWTTRIAL", PlugIn = "Top2D", Canvas = "TrialNotice", Link = "Trial" },
                        new CanvasBranch { Switch = "PRIVARIOTrial", PlugIn = "Top2D", Canvas = "TrialNotice", Link = "Trial" },
                        new CanvasBranch { Time = 0.5f, PlugIn = "Top2D", Canvas = "Town", Link = "Enter" },
                    },
                },
                new Canvas
                {
                    Name = "TrialNotice", Background = new Color(60, 40, 0), Menu = "TrialMenu",
                    Branches = new[]
                    {
                        new CanvasBranch { Buttons = new[] { ButtonType.ButtonA }, Time = 5f, PlugIn = "Top2D", Canvas = "Town", Link = "Enter" },
                    },
                },
                new Canvas
                {
                    Name = "Town", Background = new Color(60, 140, 60), Menu = "HudMenu", TileSet = "Tiles", Tiles = town,
                    Gadgets = new[]
                    {
                        new Placed { Key = "Player", Object = "Hero", Location = new Vector2(300f, 450f) },
                        new Placed { Key = "Npc", Object = "Npc", Location = new Vector2(700f, 420f) },
                        new Placed { Key = "Sign", Object = "TownSign", Location = new Vector2(140f, 530f), Kind = 'T' },
                        new Placed { Key = "Coin1", Object = "Coin", Location = new Vector2(900f, 500f), Kind = 'I' },
                        new Placed { Key = "Coin2", Object = "Coin", Location = new Vector2(960f, 500f), Kind = 'I' },
                    },
                    Branches = new[] { OnMemory("GoStage", CompareType.Equal, 1f, "Gravity", "Stage1", "Start") },
                },
                new Canvas
                {
                    Name = "ShopRoom", Background = new Color(90, 60, 40), Menu = "ShopMenu", TileSet = "Tiles", Tiles = shop,
                },
                new Canvas
                {
                    Name = "StageClear", Background = new Color(250, 250, 200), Menu = "ClearMenu",
                    Gadgets = new[] { new Placed { Key = "Goal", Object = "GoalSwitcher", Location = new Vector2(640f, 360f) } },
                    Branches = new[] { new CanvasBranch { BGMEnd = true, Time = 8f, PlugIn = "Top2D", Canvas = "Town", Link = "Enter" } },
                },
            };
            Door[] doors =
            {
                new Door
                {
                    CanvasA = "Town", AreaA = new Rectangle(19 * Tile, 3 * Tile, 2 * Tile, 2 * Tile),
                    CanvasB = "ShopRoom", AreaB = new Rectangle(19 * Tile, 18 * Tile, 2 * Tile, 2 * Tile),
                    BGMToB = "ShopBGM", BGMToA = "TitleBGM",
                },
            };
            WritePlugIn(contentDir, "Top2D", Animes(), gadgets.ToArray(), "Hero", canvases, doors);
        }

        /// <summary>
        /// Writes PlugIn/TypeGravity.xnb: a stage two screens wide with ground, a pit with a bridge that falls,
        /// damage tiles, coin blocks, a wall, a lift on a course, enemies, coins and the goal.
        /// </summary>
        private static void WriteGravity(string contentDir)
        {
            List<Gadget> gadgets = CommonGadgets();
            gadgets.Insert(0, StageHero());
            Dictionary<Point, Point> tiles = new Dictionary<Point, Point>();
            for (int c = 0; c < 80; c++)
            {
                for (int l = 20; l < 23; l++)
                {
                    if (c < 34 || c > 37)
                    {
                        tiles[new Point(c, l)] = new Point(1, 0);
                    }
                }
            }
            for (int c = 34; c <= 37; c++)
            {
                tiles[new Point(c, 20)] = new Point(0, 2);
            }
            for (int c = 20; c <= 22; c++)
            {
                tiles[new Point(c, 20)] = new Point(3, 0);
            }
            for (int l = 0; l < 20; l++)
            {
                tiles[new Point(0, l)] = new Point(2, 0);
            }
            for (int l = 17; l < 20; l++)
            {
                tiles[new Point(50, l)] = new Point(2, 0);
            }
            for (int c = 10; c <= 12; c++)
            {
                tiles[new Point(c, 15)] = new Point(0, 1);
            }
            tiles[new Point(76, 18)] = new Point(3, 1);
            tiles[new Point(76, 19)] = new Point(3, 1);

            Canvas stage = new Canvas
            {
                Name = "Stage1", Width = 2560, Height = 720, Background = new Color(120, 180, 255), Wallpaper = "Wallpaper",
                Menu = "HudMenu", TileSet = "Tiles", Tiles = tiles, CameraWatch = "Player",
                Gadgets = new[]
                {
                    new Placed { Key = "Player", Object = "Hero", Location = new Vector2(120f, 600f) },
                    new Placed { Key = "Sign", Object = "StageSign", Location = new Vector2(140f, 200f), Kind = 'T' },
                    new Placed { Key = "Slime1", Object = "Slime", Location = new Vector2(1400f, 630f) },
                    new Placed { Key = "Slime2", Object = "Slime", Location = new Vector2(2000f, 630f) },
                    new Placed { Key = "Coin1", Object = "Coin", Location = new Vector2(600f, 600f), Kind = 'I' },
                    new Placed { Key = "Coin2", Object = "Coin", Location = new Vector2(660f, 600f), Kind = 'I' },
                    new Placed { Key = "CoinBag", Object = "CoinBag", Location = new Vector2(400f, 600f), Kind = 'I' },
                    new Placed
                    {
                        Key = "Lift", Object = "Lift", Location = new Vector2(1700f, 560f), Course = "LiftCourse", CoursePoint = "P0",
                    },
                },
                Courses = new[]
                {
                    new Course
                    {
                        Name = "LiftCourse", Location = new Vector2(1700f, 560f),
                        Points = new[] { new Vector2(0f, 0f), new Vector2(300f, 0f), new Vector2(300f, -160f), new Vector2(0f, -160f) },
                    },
                },
                Branches = new[]
                {
                    OnMemory("PlayerCnt", CompareType.SmallEqual, 0f, "Top2D", "Title", "Back"),
                    new CanvasBranch { Switch = "StageGoal", PlugIn = "Top2D", Canvas = "StageClear", Link = "Clear" },
                    OnMemory("Retry", CompareType.Equal, 1f, "Gravity", "Stage1", "Retry"),
                },
            };
            WritePlugIn(contentDir, "Gravity", Animes(), gadgets.ToArray(), "Hero", new[] { stage }, new Door[0]);
        }

        #endregion
    }
}
