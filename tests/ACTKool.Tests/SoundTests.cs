using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using ACPlayer;
using ACTKoolData.Material;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace ACTKool.Tests
{
    /// <summary>
    /// BGM and SE through XACT: the engine plays the sample's cues (stubs/ContentWriter/Xact.cs) with MonoGame's
    /// AudioEngine. Which waves sound is read from OpenAL: the buffers (one per wave) of its sources that play or have
    /// just played. Games of earlier tests are not disposed and their looping BGM goes on, so a test compares with
    /// what sounded before.
    /// </summary>
    public class SoundTests
    {
        [Fact]
        public void TitleBGMPlaysAtStartAndNewGameStopsIt()
        {
            // Earlier tests' games still play, so only buffers new since this snapshot count.
            int[] before = Sounds();
            Game game = Play.Start();
            ACPlayerEngine engine = Play.Engine(game);
            int[] title = Sounds().Except(before).ToArray();
            Assert.True(engine.IsPlayBGM);
            Assert.Single(title);

            Play.UntilWiped(game);
            Play.Press(game, Play.ButtonA);
            Assert.True(engine.Wiper.Wipe);
            Assert.False(engine.IsPlayBGM);
            // The title BGM's buffer has gone from every source once the wipe stopped it.
            Assert.DoesNotContain(title[0], Sounds());
        }

        [Fact]
        public void DoorToTheShopChangesTheBGM()
        {
            int[] before = Sounds();
            Game game = ToTown();
            ACPlayerEngine engine = Play.Engine(game);
            int[] town = Sounds().Except(before).ToArray();
            Assert.Single(town);

            // The door's link, as the player's link collision starts it.
            engine.ChangeCanvasToLink(engine.CurrentPlugInData.CanvasLinkDatas.First(link => link.LinkAfterCanvasLocationParam.CanvasData.Name == "ShopRoom"));
            UntilCanvas(game, "ShopRoom");
            int[] shop = Sounds().Except(before).ToArray();
            Assert.True(engine.IsPlayBGM);
            Assert.Single(shop);
            Assert.NotEqual(town[0], shop[0]);
        }

        [Fact]
        public void CursorOKAndCoinSEsPlay()
        {
            Game game = Play.Start();
            ACPlayerEngine engine = Play.Engine(game);
            Play.UntilWiped(game);
            int[] title = Sounds();
            // The press is driven by hand so the check for the short SE begins at once, before a
            // sound can end and be freed.
            StartupHook.Press(Play.DPadDown);
            Play.Frames(game, 4);
            StartupHook.Release(Play.DPadDown);
            Assert.True(UntilNewSound(game, title), "cursor SE");
            int[] moved = Sounds();
            StartupHook.Press(Play.DPadUp);
            Play.Frames(game, 4);
            StartupHook.Release(Play.DPadUp);
            Assert.True(UntilNewSound(game, moved), "cursor SE back");

            int[] back = Sounds();
            StartupHook.Press(Play.ButtonA);
            // The OK SE is looked for while A is still held.
            Assert.True(UntilNewSound(game, back), "OK SE");
            StartupHook.Release(Play.ButtonA);

            UntilCanvas(game, "Town");
            float coins = engine.ProjectData.GetMemoryValue(MemoryType.Coin);
            int[] town = Sounds();
            // The coins of a picked-up coin, as its item adds them.
            engine.AddCoin = 10f;
            Assert.True(UntilNewSound(game, town), "coin SE");
            // The coins rise by exactly the 10 given.
            Assert.Equal(coins + 10f, engine.ProjectData.GetMemoryValue(MemoryType.Coin));
        }

        [Fact]
        public void ShotSEWithARumbleTimeRumblesThePad()
        {
            Game game = ToStage();
            ACPlayerEngine engine = Play.Engine(game);
            Assert.True(engine.ProjectData.UseVibration);
            // A game of an earlier test may have left the shared pad rumbling.
            GamePad.SetVibration(PlayerIndex.One, 0, 0);
            Assert.Equal(0, StartupHook.HighFrequencyRumble);

            Hold(game, Play.ButtonB, () => StartupHook.HighFrequencyRumble != 0);
            // On SDL's 0 to 65535 scale, 39321 is 0.6 × 65535 and 65535 is full strength.
            Assert.Equal(39321, StartupHook.LowFrequencyRumble);
            Assert.Equal(65535, StartupHook.HighFrequencyRumble);
            // Once the rumble time has run out, both motors go back to zero.
            Until(game, () => StartupHook.HighFrequencyRumble == 0 && StartupHook.LowFrequencyRumble == 0);
        }

        [Fact]
        public void StageClearMovesOnWhenItsJingleEnds()
        {
            int[] before = Sounds();
            Game game = ToStage();
            ACPlayerEngine engine = Play.Engine(game);
            int[] stage = Sounds().Except(before).ToArray();
            Assert.Single(stage);

            engine.ProjectData.MaterialData.GetSwitchItem("StageGoal").On = true;
            UntilCanvas(game, "StageClear");
            int[] jingle = Sounds().Except(before).ToArray();
            Assert.True(engine.IsPlayBGM);
            Assert.Single(jingle);
            Assert.NotEqual(stage[0], jingle[0]);

            // Wall-clock time is used because the jingle plays in real time while frames run
            // without waiting.
            Stopwatch clock = Stopwatch.StartNew();
            Until(game, () => engine.Wiper.Wipe);
            Assert.False(engine.IsPlayBGM);
            Assert.True(clock.Elapsed.TotalSeconds < 6.0, "before the branch's 8 s time");
            UntilCanvas(game, "Town");
        }

        [Fact]
        public void GameStartsWithoutTheBGMAndSEBanks()
        {
            string module = Path.Combine(AppContext.BaseDirectory, "Content", "Module");
            string[] banks = { "BGM.xsb", "BGM.xwb", "SE.xsb", "SE.xwb" };
            // The banks are put back in finally, so later tests still find them.
            foreach (string bank in banks) File.Move(Path.Combine(module, bank), Path.Combine(module, bank + ".away"));
            Game game;
            try
            {
                game = Play.Start();
            }
            finally
            {
                foreach (string bank in banks) File.Move(Path.Combine(module, bank + ".away"), Path.Combine(module, bank));
            }
            ACPlayerEngine engine = Play.Engine(game);
            Assert.Equal("Title", Canvas(engine));
            // Without banks the game still reaches the title, just with no BGM.
            Assert.False(engine.IsPlayBGM);

            Play.UntilWiped(game);
            Play.Press(game, Play.DPadDown);
            Play.Press(game, Play.ButtonA);
            UntilCanvas(game, "LoadMenu");
        }

        static string Canvas(ACPlayerEngine engine)
        {
            return engine.CurrentPlugInCanvas.SrcData.Name;
        }

        /// <summary>Runs frames until done (at most 10 s).</summary>
        static void Until(Game game, Func<bool> done)
        {
            for (int i = 0; i < 600 && !done(); i++) Play.Frames(game, 1);
            Assert.True(done());
        }

        /// <summary>Holds a pad button until done.</summary>
        static void Hold(Game game, int button, Func<bool> done)
        {
            StartupHook.Press(button);
            Until(game, done);
            StartupHook.Release(button);
        }

        /// <summary>Runs frames until the canvas is shown and its fade-in has ended.</summary>
        static void UntilCanvas(Game game, string name)
        {
            Until(game, () => Canvas(Play.Engine(game)) == name);
            Play.UntilWiped(game);
        }

        /// <summary>New Game on the title, through the intro to the town (its BGM plays).</summary>
        static Game ToTown()
        {
            Game game = Play.Start();
            Play.UntilWiped(game);
            Play.Press(game, Play.ButtonA);
            UntilCanvas(game, "Town");
            return game;
        }

        /// <summary>From the town through the portal's memory to the stage.</summary>
        static Game ToStage()
        {
            Game game = ToTown();
            Play.Engine(game).ProjectData.MaterialData.GetMemoryItem("GoStage").Value = 1f;
            UntilCanvas(game, "Stage1");
            return game;
        }

        /// <summary>Runs up to 8 frames until a wave sounds that did not before.</summary>
        static bool UntilNewSound(Game game, int[] before)
        {
            for (int i = 0; i < 8; i++)
            {
                Play.Frames(game, 1);
                if (Sounds().Except(before).Any()) return true;
            }
            return false;
        }

        delegate void GetSourcei(uint source, int param, ref int value);

        /// <summary>
        /// ALboolean is one byte. Default bool marshalling would read four.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        delegate bool IsSource(uint source);

        /// <summary>
        /// The buffers of OpenAL's sources that play or have just played (MonoGame frees a source at the next frame
        /// after its wave ended), from the OpenAL library MonoGame loaded (none before the first wave).
        /// </summary>
        static int[] Sounds()
        {
            // This is Linux-only. The last column of /proc/self/maps is the mapped file, so this
            // finds the OpenAL library MonoGame already loaded and queries its context.
            string openAL = File.ReadLines("/proc/self/maps").Select(line => line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Last())
                .FirstOrDefault(path => path.Contains("libopenal"));
            // With no OpenAL loaded, nothing has sounded yet.
            if (openAL == null) return new int[0];
            IntPtr library = NativeLibrary.Load(openAL);
            IsSource isSource = Marshal.GetDelegateForFunctionPointer<IsSource>(NativeLibrary.GetExport(library, "alIsSource"));
            GetSourcei getSourcei = Marshal.GetDelegateForFunctionPointer<GetSourcei>(NativeLibrary.GetExport(library, "alGetSourcei"));
            const int Buffer = 0x1009;
            // OpenAL cannot list its sources, so ids 1 to 1024 are probed. A source with a higher
            // id is never seen.
            return Enumerable.Range(1, 1024).Select(id => (uint)id).Where(id => isSource(id)).Select(id =>
            {
                int buffer = 0;
                getSourcei(id, Buffer, ref buffer);
                return buffer;
            }).Where(buffer => buffer != 0).Distinct().ToArray();
        }
    }
}
