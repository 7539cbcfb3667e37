/*
 * These tests play the sample project frame by frame through the Play helpers, holding and
 * releasing pad buttons through StartupHook. Most of them read the engine's system memories
 * directly. GameTime counts down while the world runs and stays still while a message or pause is
 * shown. Score, coins and lives are checked against worked values. NewGame is the shared path from
 * the title past the intro, and Release lets held buttons register before an exiting game stops.
 * Other tests start specific game classes to check their exit combinations, their per-frame trial
 * switch and the error trap. The error trap is seen through console output and the game's exiting
 * flag.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using ACPlayer;
using ACTKoolData.Material;
using Microsoft.Xna.Framework;
using Xunit;

namespace ACTKool.Tests
{
    /// <summary>
    /// The engine's and the games' system jobs played on the sample project: the NPC message, the system memories,
    /// pause, the exits, the trial switches and the error trap.
    /// </summary>
    public class SystemTests
    {
        /// <summary>
        /// Chooses New Game on the title and plays until the canvas after the intro has faded in.
        /// </summary>
        static void NewGame(Game game)
        {
            // The first wait lets the title's fade-in finish so the A press is taken as New Game.
            // The next waits cover the wipe into the intro and the fade-in of the canvas that
            // follows it.
            Play.UntilWiped(game);
            Play.Press(game, Play.ButtonA);
            Play.UntilWiped(game);
            Play.Frames(game, 40);
            Play.UntilWiped(game);
        }

        /// <summary>
        /// Releases pad buttons held since the last frames and pumps them up (the pad holds a release back until
        /// the button has been down 50 ms, and an exiting game's frames are quicker than that).
        /// </summary>
        static void Release(Game game, params int[] buttons)
        {
            // 60 ms is longer than the pad's 50 ms hold, so the releases are not held back.
            Thread.Sleep(60);
            foreach (int button in buttons) StartupHook.Release(button);
            // One frame lets the game see the releases.
            Play.Frame(game);
        }

        static float Memory(ACPlayerEngine engine, MemoryType type)
        {
            return engine.ProjectData.GetMemoryValue(type);
        }

        [Fact]
        public void TheNpcTalksOnAWhenTouchedTheWorldStopsAndAButtonClosesTheMessage()
        {
            Game game = Play.Start();
            ACPlayerEngine engine = Play.Engine(game);
            NewGame(game);
            Assert.Equal("Town", engine.CurrentPlugInCanvas.SrcData.Name);

            // Walk right into the NPC (a tap left first turns the player) and press A against it.
            Play.Press(game, Play.DPadLeft);
            StartupHook.Press(Play.DPadRight);
            // x starts at -1, so the loop samples at least once. It ends when X stops changing
            // between 2-frame steps, meaning the player is against the NPC, or after 120 steps.
            float x = -1;
            for (int i = 0; i < 120 && engine.PlayerGadgetLayoutObject.Location.X != x; i++)
            {
                x = engine.PlayerGadgetLayoutObject.Location.X;
                Play.Frames(game, 2);
            }
            // A is pressed while the player is still pushed against the NPC.
            Play.Press(game, Play.ButtonA);
            StartupHook.Release(Play.DPadRight);
            Play.Frames(game, 30);
            Assert.True(engine.IsShowMessage);
            float time = Memory(engine, MemoryType.GameTime);
            Play.Frames(game, 10);
            // With the message shown, ten frames leave GameTime unchanged.
            Assert.Equal(time, Memory(engine, MemoryType.GameTime));

            Play.Press(game, Play.ButtonB);
            Assert.False(engine.IsShowMessage);
            Play.Frames(game, 10);
            // Once the message closes, the time counts down again.
            Assert.True(Memory(engine, MemoryType.GameTime) < time);
        }

        [Fact]
        public void SystemMemoriesResetExtendTurnCoinsIntoLivesAndTheTimerKillsThePlayer()
        {
            Game game = Play.Start();
            ACPlayerEngine engine = Play.Engine(game);
            // These values are set before New Game so the reset can be seen: the score goes to 0
            // and the coins to 20.
            engine.ProjectData.SetMemoryValue(MemoryType.Score, 700f);
            engine.ProjectData.SetMemoryValue(MemoryType.Coin, 77f);
            NewGame(game);
            Assert.Equal(0f, Memory(engine, MemoryType.Score));
            Assert.Equal(20f, Memory(engine, MemoryType.Coin));

            // Coins turn into lives only in an action (Gravity) plug-in.
            engine.AddCoin = 80f;
            Play.Frames(game, 2);
            // In the town, 20 + 80 = 100 stays as coins and the lives stay at 3.
            Assert.Equal(100f, Memory(engine, MemoryType.Coin));
            Assert.Equal(3f, Memory(engine, MemoryType.PlayerCnt));
            engine.ProjectData.MaterialData.GetMemoryItem("GoStage").Value = 1f;
            Play.Frames(game, 2);
            Play.UntilWiped(game);
            Assert.Equal("Stage1", engine.CurrentPlugInCanvas.SrcData.Name);
            // In Stage1, 100 + 10 = 110 coins turns into one more life with 10 coins left, so
            // lives go from 3 to 4.
            engine.AddCoin = 10f;
            Play.Frames(game, 2);
            Assert.Equal(10f, Memory(engine, MemoryType.Coin));
            Assert.Equal(4f, Memory(engine, MemoryType.PlayerCnt));

            // A 1000-point score gain gives one extra life, so lives go from 4 to 5.
            engine.AddScore = 1000f;
            Play.Frames(game, 2);
            Assert.Equal(5f, Memory(engine, MemoryType.PlayerCnt));

            float time = Memory(engine, MemoryType.GameTime);
            Play.Frames(game, 10);
            Assert.True(Memory(engine, MemoryType.GameTime) < time);
            // At 0.1 the timer runs out within a few frames. HP then drops to 0, and later a life
            // is taken (5 to 4).
            engine.ProjectData.SetMemoryValue(MemoryType.GameTime, 0.1f);
            bool hpLost = false;
            for (int i = 0; i < 30 && !hpLost; i++)
            {
                Play.Frame(game);
                hpLost = Memory(engine, MemoryType.Hp) == 0f;
            }
            Assert.True(hpLost);
            for (int i = 0; i < 30 && Memory(engine, MemoryType.PlayerCnt) == 5f; i++) Play.Frame(game);
            Assert.Equal(4f, Memory(engine, MemoryType.PlayerCnt));
        }

        [Fact]
        public void StartPausesAndResumesAndBackWhilePausedEndsTheGame()
        {
            Game game = Play.Start();
            ACPlayerEngine engine = Play.Engine(game);
            // paused is private, so it is read through reflection.
            FieldInfo paused = typeof(ACPlayerEngine).GetField("paused", BindingFlags.NonPublic | BindingFlags.Instance);
            Play.Press(game, Play.StartButton);
            Assert.True((bool)paused.GetValue(engine));
            float time = Memory(engine, MemoryType.GameTime);
            Play.Frames(game, 10);
            Assert.Equal(time, Memory(engine, MemoryType.GameTime));

            Play.Press(game, Play.StartButton);
            Assert.False((bool)paused.GetValue(engine));
            Assert.True(Memory(engine, MemoryType.GameTime) < time);
            Assert.False(Play.Exiting(game));

            // Pause again, then hold Back for two frames while paused. Release waits the 50 ms
            // hold before letting go.
            Play.Press(game, Play.StartButton);
            StartupHook.Press(Play.BackButton);
            Play.Frames(game, 2);
            Release(game, Play.BackButton);
            Assert.True(Play.Exiting(game));
        }

        [Fact]
        public void TheExitSwitchEndsGames002005007And008()
        {
            foreach (Func<Game> start in new Func<Game>[] { Play.Start<Island_Adventure.Game1>, Play.Start<moe_mekuri.Game1>,
                Play.Start<Ninja_Recapture.Game1>, Play.Start<Island_Adventure_II.Game1> })
            {
                Game game = start();
                // One frame is played first to show that the game does not exit without the
                // switch.
                Play.Frame(game);
                Assert.False(Play.Exiting(game));
                Play.Engine(game).ExitSwitchItem.On = true;
                Play.Frame(game);
                Assert.True(Play.Exiting(game), game.GetType().FullName);
            }
        }

        [Fact]
        public void StartAndBackHeldTogetherEndGames001And004()
        {
            foreach (Game game in new[] { Play.Start<EXTREME18.Game1>(), Play.Start<Aurelia2011.Game1>() })
            {
                // Start and Back are held down together for two frames, then both are released.
                StartupHook.Press(Play.StartButton);
                StartupHook.Press(Play.BackButton);
                Play.Frames(game, 2);
                Release(game, Play.StartButton, Play.BackButton);
                Assert.True(Play.Exiting(game), game.GetType().FullName);
            }
        }

        [Fact]
        public void TheTrialSwitchIsOnEveryFrameIn001And004AndNewGameShowsTheTrialNotice()
        {
            // Each game is paired with the name of its trial switch.
            foreach ((Game game, string name) in new[] { (Play.Start<EXTREME18.Game1>(), "EWTTRIAL"), (Play.Start<Aurelia2011.Game1>(), "PRIVARIOTrial") })
            {
                SwitchItem trial = Play.Engine(game).ProjectData.MaterialData.GetSwitchItem(name);
                Assert.True(trial.On);
                // The switch is turned off and is back on after one frame, so the game sets it
                // every frame.
                trial.On = false;
                Play.Frame(game);
                Assert.True(trial.On);
                NewGame(game);
                // In these games New Game goes to the TrialNotice canvas.
                Assert.Equal("TrialNotice", Play.Engine(game).CurrentPlugInCanvas.SrcData.Name);
            }
        }

        [Fact]
        public void AnErrorInTheEngineShowsTheErrorBoxAndEndsTheGame()
        {
            // Copying a save file that is not there throws inside the engine's update.
            Environment.SetEnvironmentVariable("ACTKOOL_SAVE_DIR", Directory.CreateTempSubdirectory("actkool-").FullName);
            // The save root is now an empty folder, so the copy below has no file to read.
            Game game = Play.Start();
            ACPlayerEngine engine = Play.Engine(game);
            TextWriter stdout = Console.Out;
            StringWriter printed = new StringWriter();
            Console.SetOut(printed);
            try
            {
                // The Copy switch is turned on without any save having been written.
                engine.ProjectData.SetSwitch(SwitchType.Copy, true);
                Play.Frames(game, 10);
            }
            finally
            {
                Console.SetOut(stdout);
            }
            // The trapped error is reported through the guide message, and the game begins
            // exiting.
            Assert.Contains("[Guide] Unexpected Data Error", printed.ToString());
            Assert.True(Play.Exiting(game));
        }
    }
}
