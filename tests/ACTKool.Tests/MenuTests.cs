/*
 * Plays the sample game and drives its menus with pad presses. It then checks the engine's state:
 * the cursor's button, memories, switches, the current canvas, and pixels read back from a render
 * target. Title and Town bring the game to a known canvas with its wipe finished. Until polls any
 * condition frame by frame, up to 600 frames. Memories are read and set by name in the material
 * dictionary, so the tests depend on the sample project's memory names. Snapshot renders a single
 * engine draw into a 1280x720 target.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ACPlayer;
using ACPlayer.Object;
using ACTKoolData;
using ACTKoolData.Material;
using ACTKoolData.Menu;
using ACTKoolData.PlugIn;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace ACTKool.Tests
{
    /// <summary>
    /// The menus of the sample project played in game 002: the title menu, the HUD parts, the shop and the pause-style
    /// menu opened on the stage.
    /// </summary>
    public class MenuTests
    {
        [Fact]
        public void TitleMenuCursorMovesAndOkBranchesToTheChosenCanvas()
        {
            Game game = Title();
            ACPlayerEngine engine = Play.Engine(game);
            // Single makes the test fail if the menu canvas holds more than one cursor.
            CursorLayoutObject cursor = Cursor(engine);

            Play.Press(game, Play.DPadDown);
            Assert.Equal("TitleLoad", Text(cursor));
            Play.Press(game, Play.ButtonA);

            // TitleCursor stores the chosen button's index: Load gives 2 here, and Quit gives 3 in
            // the next test.
            Assert.Equal(2f, Memory(engine, "TitleCursor"));
            // The branch to LoadMenu runs through a wipe. Frames run until the canvas has changed
            // and the fade is over.
            Until(game, () => engine.CurrentPlugInCanvas.SrcData.Name == "LoadMenu" && !engine.Wiper.Wipe);
        }

        [Fact]
        public void TitleCursorWrapsAtTheEndsAndTheQuitChoiceTurnsExitOn()
        {
            Game game = Title();
            ACPlayerEngine engine = Play.Engine(game);
            CursorLayoutObject cursor = Cursor(engine);

            // Up on the first button skips the title label (index 0) and wraps to the last; Down wraps back.
            Play.Press(game, Play.DPadUp);
            Assert.Equal("TitleQuit", Text(cursor));
            Play.Press(game, Play.DPadDown);
            Assert.Equal("TitleNewGame", Text(cursor));
            // Up from New Game wraps again to Quit, which A then chooses.
            Play.Press(game, Play.DPadUp);
            Play.Press(game, Play.ButtonA);

            // Choosing Quit both moves to the Quit canvas and turns the exit switch on.
            Until(game, () => engine.CurrentPlugInCanvas.SrcData.Name == "Quit" && engine.ExitSwitchItem.On);
            Assert.Equal(3f, Memory(engine, "TitleCursor"));
        }

        [Fact]
        public void HudPartsDrawTheirTextNumbersMeterAndImage()
        {
            Game game = Town();
            ACPlayerEngine engine = Play.Engine(game);
            // 1234567 tests the digit grouping, 5 tests the zero padding, and an HP of 50 should
            // fill the meter halfway.
            SetMemory(engine, "Score", 1234567f);
            SetMemory(engine, "Coin", 5f);
            SetMemory(engine, "Hp", 50f);
            RecordingFont font = new RecordingFont();
            // Each window part and number part of the single HUD cell gets the recording font.
            // Their text then lands in font.Lines when Snapshot draws.
            foreach (PartsLayoutObject part in engine.CurrentPlugInCanvas.MenuCanvasObject.CanvasLayoutObjects[0, 0].PartsLayoutObjects)
            {
                if (part.SrcData is WindowLayoutData window) window.FontItem = font;
                if (part.SrcData is NumberLayoutData number) number.FontItem = font;
            }

            Color[] pixels = Snapshot(game);

            Assert.Contains("Y: menu", font.Lines);
            // The score is drawn with group separators, and the coin count is padded to three
            // digits.
            Assert.Contains("1,234,567", font.Lines);
            Assert.Contains("005", font.Lines);
            // GameTime changes while frames run, so the expected text is read when the assert
            // runs.
            Assert.Contains(((int)Memory(engine, "GameTime")).ToString(), font.Lines);
            Assert.Contains("3", font.Lines);
            // HMeter at (760, 622), 200 wide: half of it for half the HP.
            Assert.True(pixels[630 * 1280 + 810].G > 180);
            // Pixels are indexed row * 1280 + column. x = 810 lies in the filled half, from 760 to
            // 860. x = 910 is in the empty half, which has this darker green.
            Assert.Equal(new Color(60, 140, 60), pixels[630 * 1280 + 910]);
            // Image part at (1160, 596): the yellow icon.
            Assert.Equal(new Color(240, 200, 60), pixels[612 * 1280 + 1176]);
        }

        [Fact]
        public void OuterWallpaperCoversTheScreenAndAWhiteWipeFadesOverIt()
        {
            Game game = Title();
            ACPlayerEngine engine = Play.Engine(game);
            // Changes the running title canvas's data directly, and the next draw picks up the
            // outer arrangement.
            engine.CurrentPlugInCanvas.SrcData.WallpaperArrangeType = WallpaperArrangeType.outer;

            // The 64x64 checker grows to the screen's width (20 times), so it reaches the screen's sides too.
            Color[] checker = { new Color(20, 30, 70), new Color(28, 40, 90) };
            // The pixels at (20, 20) and (1260, 700) sit near opposite corners of the screen.
            Color[] pixels = Snapshot(game);
            Assert.Contains(pixels[20 * 1280 + 20], checker);
            Assert.Contains(pixels[700 * 1280 + 1260], checker);

            // Half-way through a white fade-in: half white over the wallpaper.
            engine.Wiper.BeginWipe(WipeType.FadeIn, WipeEffectType.White);
            // Updating the wiper by 0.5 s moves it halfway without running a frame. Halfway from
            // the checker's red of 20 or 28 to white's 255 gives about 138 to 142, which falls in
            // 130..150.
            engine.Wiper.Update(TimeSpan.FromSeconds(0.5));
            Assert.InRange(Snapshot(game)[20 * 1280 + 20].R, 130, 150);
        }

        [Fact]
        public void ShopBuysWithEnoughCoinsAndRefusesWithTooFew()
        {
            Game game = Town();
            ACPlayerEngine engine = Play.Engine(game);
            // Placing the player at (640, 140) triggers the Town's link to ShopRoom. Until then
            // waits for that canvas and for its wipe to end.
            engine.PlayerGadgetLayoutObject.Location = new Vector2(640f, 140f);
            Until(game, () => engine.CurrentPlugInCanvas.SrcData.Name == "ShopRoom" && !engine.Wiper.Wipe);
            Assert.Equal(20f, Memory(engine, "Coin"));

            // A on the first item buys a potion: 20-10 = 10 coins, and PotionCount becomes 1.
            Play.Press(game, Play.ButtonA);
            Assert.Equal(10f, Memory(engine, "Coin"));
            Assert.Equal(1f, Memory(engine, "PotionCount"));

            // The Sword costs 30: the unable SE, nothing bought, nothing paid.
            Play.Press(game, Play.DPadDown);
            Play.Press(game, Play.ButtonA);
            Assert.Equal(10f, Memory(engine, "Coin"));
            Assert.Equal(0f, Memory(engine, "SwordCount"));
        }

        [Fact]
        public void StageMenuOpensWithYStopsTheWorldUsesAnItemAndClosesWithB()
        {
            Game game = Town();
            ACPlayerEngine engine = Play.Engine(game);
            // Setting GoStage to 1 lets the Town's branch to Stage1 fire on the frames that
            // follow.
            SetMemory(engine, "GoStage", 1f);
            Until(game, () => engine.CurrentPlugInCanvas.SrcData.Name == "Stage1" && !engine.Wiper.Wipe);
            SetMemory(engine, "PotionCount", 1f);
            SetMemory(engine, "Hp", 50f);
            // Single fails the test unless exactly one gadget on the first layer is named Lift.
            AnimeGadgetLayoutObject lift = engine.CurrentPlugInCanvas.CanvasLayerObjects[0].AnimeGadgetObjectList.Single(g => g.AnimeGadgetData.Name == "Lift");

            Play.Press(game, Play.ButtonY);
            Assert.True(engine.IsOpenMenu);
            Vector2 liftAt = lift.Location;
            float time = Memory(engine, "GameTime");
            Play.Press(game, Play.ButtonA);
            // Twenty frames run with the menu open. The lift's position and GameTime are checked
            // against their values from before, to show the world has stopped.
            Play.Frames(game, 20);
            Assert.Equal(liftAt, lift.Location);
            Assert.Equal(time, Memory(engine, "GameTime"));
            // A in the menu used the one potion, so PotionCount drops to 0.
            Assert.Equal(0f, Memory(engine, "PotionCount"));

            Play.Press(game, Play.ButtonB);
            Assert.False(engine.IsOpenMenu);
            Play.Frames(game, 20);
            // After B closes the menu, the lift moves again and GameTime keeps falling. HP reads
            // 80, which is 30 more than the 50 set before the potion was used.
            Assert.NotEqual(liftAt, lift.Location);
            Assert.True(Memory(engine, "GameTime") < time);
            Assert.Equal(80f, Memory(engine, "Hp"));
        }

        /// <summary>
        /// Starts the game and runs the title's fade-in.
        /// </summary>
        static Game Title()
        {
            Game game = Play.Start();
            Play.UntilWiped(game);
            return game;
        }

        /// <summary>
        /// Starts the game and chooses New Game: the title, the intro, then the town with its HUD.
        /// </summary>
        static Game Town()
        {
            Game game = Title();
            ACPlayerEngine engine = Play.Engine(game);
            Play.Press(game, Play.ButtonA);
            Until(game, () => engine.CurrentPlugInCanvas.SrcData.Name == "Town" && !engine.Wiper.Wipe);
            return game;
        }

        /// <summary>
        /// Runs frames until the condition holds (at most 10 s of frames).
        /// </summary>
        static void Until(Game game, Func<bool> condition)
        {
            // 600 frames of 1/60 s each make 10 s. The assert after the loop fails the test if the
            // condition never held.
            for (int i = 0; i < 600 && !condition(); i++) Play.Frame(game);
            Assert.True(condition());
        }

        static CursorLayoutObject Cursor(ACPlayerEngine engine)
        {
            return engine.CurrentPlugInCanvas.MenuCanvasObject.TotalCursorLayoutObjectDic.Values.Single();
        }

        /// <summary>
        /// The text name of the button the cursor is on.
        /// </summary>
        static string Text(CursorLayoutObject cursor)
        {
            // The casts throw if the cursor is on something other than a button part.
            return ((ButtonLayoutData)((PartsLayoutObject)cursor.SelectLayoutObject).SrcData).TextName;
        }

        static float Memory(ACPlayerEngine engine, string name)
        {
            // The dictionary indexer throws if the project has no memory with that name.
            return engine.ProjectData.MaterialData.MemoryItemDic[name].Value;
        }

        static void SetMemory(ACPlayerEngine engine, string name, float value)
        {
            engine.ProjectData.MaterialData.MemoryItemDic[name].Value = value;
        }

        /// <summary>
        /// Draws the engine into a 1280x720 picture without the safe-area overlay.
        /// </summary>
        static Color[] Snapshot(Game game)
        {
            RenderTarget2D target = new RenderTarget2D(game.GraphicsDevice, 1280, 720);
            game.GraphicsDevice.SetRenderTarget(target);
            // The overlay is turned off only for this one draw, then switched back on.
            DebugUtil.IsDrawSafeArea = false;
            Play.Engine(game).Draw(new GameTime());
            DebugUtil.IsDrawSafeArea = true;
            // Points the device back at the back buffer before the target's pixels are read.
            game.GraphicsDevice.SetRenderTarget(null);
            Color[] pixels = new Color[1280 * 720];
            target.GetData(pixels);
            return pixels;
        }

        /// <summary>
        /// A font that keeps the lines it is asked to draw.
        /// </summary>
        class RecordingFont : FontItem
        {
            public readonly List<string> Lines = new List<string>();

            protected override void DrawLine(SpriteBatch sb, DrawLineData drawLineData, Vector2 drawPos, float left, float width,
                int columnSpace, Color color, float layerDepth)
            {
                Lines.Add(new string(drawLineData.Line, drawLineData.Index, drawLineData.Count));
            }

            /// <summary>
            /// Measures one line per call, with no wrapping. It scans up to '\n', '\0' or the end,
            /// records that slice, and passes a '\n' so the next call starts after it. A '\0' is
            /// not passed. Every line reports a size of 1x1.
            /// </summary>
            protected override Vector2 MeasureLine(char[] line, int columnSpace, int rangeWidth, List<DrawLineData> drawLineDataList, ref int lineIdx)
            {
                int index = lineIdx;
                while (lineIdx < line.Length && line[lineIdx] != '\n' && line[lineIdx] != '\0') lineIdx++;
                drawLineDataList.Add(new DrawLineData { Line = line, Index = index, Count = lineIdx - index });
                if (lineIdx < line.Length && line[lineIdx] == '\n') lineIdx++;
                return Vector2.One;
            }
        }
    }
}
