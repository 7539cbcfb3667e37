using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using ACPlayer;
using Microsoft.Xna.Framework;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ACTKool.Tests
{
    /// <summary>
    /// Plays a game in the test: game 002's own Game1 with the sample content, frame by frame, with the pad stand-in.
    /// Games are not disposed: MonoGame's dispose quits SDL, which would take the virtual pad with it. They are kept,
    /// too: a finalized game's window breaks the next game's drawing.
    /// </summary>
    static class Play
    {
        static readonly List<Game> games = new List<Game>();

        static Play()
        {
            StartupHook.Initialize();
        }

        /// <summary>
        /// Starts the game and runs its first frame (the engine loads the project there).
        /// </summary>
        public static Game Start()
        {
            return Start<Island_Adventure.Game1>();
        }

        /// <summary>
        /// Starts another game's Game1 (e.g. EXTREME18.Game1) and runs its first frame.
        /// </summary>
        public static Game Start<T>() where T : Game, new()
        {
            Game game = new T();
            games.Add(game);
            // The first frame is where the engine loads the project. A game returned without it
            // has no engine data yet.
            game.RunOneFrame();
            return game;
        }

        /// <summary>
        /// True once the game has called Exit (MonoGame hands it to the platform at the end of the frame).
        /// </summary>
        public static bool Exiting(Game game)
        {
            object platform = typeof(Game).GetField("Platform", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game);
            // Both fields are private to MonoGame. A renamed field makes GetField return null and
            // the call throw.
            return (int)platform.GetType().GetField("_isExiting", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(platform) > 0;
        }

        /// <summary>
        /// The engine the game added.
        /// </summary>
        public static ACPlayerEngine Engine(Game game)
        {
            return game.Components.OfType<ACPlayerEngine>().Single();
        }

        /// <summary>
        /// Runs frames (1/60 s each), handing the pad's presses to the game first.
        /// </summary>
        public static void Frames(Game game, int count)
        {
            for (int i = 0; i < count; i++) Frame(game);
        }

        /// <summary>
        /// Runs one frame as Game.Run does: the platform's SDL events first (they bring the pad and its buttons).
        /// The frame is one update of 1/60 s however long the last one took (no catch-up updates, no waiting).
        /// </summary>
        public static void Frame(Game game)
        {
            object platform = typeof(Game).GetField("Platform", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game);
            platform.GetType().GetMethod("SdlRunLoop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(platform, null);
            // An inactive test window would otherwise sleep on every frame.
            game.InactiveSleepTime = System.TimeSpan.Zero;
            // One target interval is already accumulated, and the clock was just read, so
            // RunOneFrame runs exactly one update of 1/60 s (the default target) with no catch-up.
            GameField("_accumulatedElapsedTime").SetValue(game, game.TargetElapsedTime);
            GameField("_previousTicks").SetValue(game, ((Stopwatch)GameField("_gameTimer").GetValue(game)).Elapsed.Ticks);
            game.RunOneFrame();
        }

        static FieldInfo GameField(string name)
        {
            return typeof(Game).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
        }

        /// <summary>
        /// Runs frames until the wipe (fade) has ended.
        /// </summary>
        public static void UntilWiped(Game game)
        {
            // At least two frames run, so a wipe that only starts in the first frame is still
            // waited for. The cap is 600 frames, which is 10 s.
            for (int i = 0; i < 600 && (i < 2 || Engine(game).Wiper.Wipe); i++) Frame(game);
        }

        /// <summary>
        /// Presses a pad button (SDL order: 0 A, 1 B, 2 X, 3 Y, 4 Back, 6 Start, 11-14 DPad up/down/left/right)
        /// for a few frames and releases it.
        /// </summary>
        public static void Press(Game game, int button)
        {
            StartupHook.Press(button);
            // Four frames down, then four up, so the game sees both the press edge and the release
            // edge.
            Frames(game, 4);
            StartupHook.Release(button);
            Frames(game, 4);
        }

        public const int ButtonA = 0, ButtonB = 1, ButtonX = 2, ButtonY = 3, BackButton = 4, StartButton = 6, DPadUp = 11, DPadDown = 12, DPadLeft = 13, DPadRight = 14;
    }
}
