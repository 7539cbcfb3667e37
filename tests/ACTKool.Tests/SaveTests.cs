/*
 * Each test gets its own temporary save root, passed to the game through ACTKOOL_SAVE_DIR before
 * it starts, and the whole root is deleted afterwards. Run drives every save job the same way. It
 * writes the file index into the SaveFileIdx memory, turns the job's switch on, then steps frames
 * until the engine turns that switch back off. The tests then inspect Save{n}.dat under the
 * Island_Adventure folder directly, or the memories and switches after a load. The load tests
 * depend on Guide.IsTrialMode, a static that stays true unless a test sets it to false for a
 * while.
 */
using System;
using System.IO;
using System.Linq;
using ACPlayer;
using ACTKoolData.Material;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace ACTKool.Tests
{
    /// <summary>
    /// The engine's save jobs (save, load, delete, copy) through the Storage stand-in, with the save root in a
    /// temporary folder, and the trial check on load.
    /// </summary>
    public class SaveTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets a fresh, empty root.
        /// </summary>
        readonly string saveRoot = Directory.CreateTempSubdirectory("actkool-save-").FullName;
        readonly Game game;
        readonly ACPlayerEngine engine;

        public SaveTests()
        {
            // This is set before Play.Start, so the game started on the next line writes its saves
            // under this root.
            Environment.SetEnvironmentVariable("ACTKOOL_SAVE_DIR", saveRoot);
            game = Play.Start();
            engine = Play.Engine(game);
        }

        public void Dispose()
        {
            // The delete is recursive, so it also removes the container folder and any save files
            // in it.
            Directory.Delete(saveRoot, true);
        }

        /// <summary>A save file in game 002's container folder.</summary>
        string SaveFile(int n)
        {
            // For example, n = 2 gives <root>/Island_Adventure/Save2.dat.
            return Path.Combine(saveRoot, "Island_Adventure", "Save" + n + ".dat");
        }

        /// <summary>
        /// Sets the save file index, turns a save switch on and plays until the engine has turned it off.
        /// </summary>
        void Run(SwitchType job, float fileIdx)
        {
            // The index is a float because the engine's memories hold float values.
            engine.ProjectData.SetMemoryValue(MemoryType.SaveFileIdx, fileIdx);
            engine.ProjectData.SetSwitch(job, true);
            // The loop stops once the switch is off, or after 10 frames at most. A job that never
            // finishes then fails the caller's switch assertion instead of looping forever.
            for (int i = 0; i < 10 && engine.ProjectData.IsSwitchOn(job); i++) Play.Frame(game);
        }

        [Fact]
        public void SaveWritesTheMemoriesAndSwitchesToSaveNOfTheGamesContainer()
        {
            engine.ProjectData.SetMemoryValue(MemoryType.Score, 4321f);
            Run(SwitchType.Save, 2f);
            Assert.False(engine.ProjectData.IsSwitchOn(SwitchType.Save));
            byte[] bytes = File.ReadAllBytes(SaveFile(2));
            // Both sides are dash-separated hex strings, so this finds the four bytes of 4321f
            // anywhere in the file.
            Assert.Contains(BitConverter.ToString(BitConverter.GetBytes(4321f)), BitConverter.ToString(bytes));
            // The file must end with the two bytes 0 and the Complete switch's numeric value.
            Assert.Equal(new byte[] { 0, (byte)SwitchType.Complete }, bytes.Skip(bytes.Length - 2));
        }

        [Fact]
        public void DeleteRemovesTheSaveFile()
        {
            // This writes a file first, so the delete has something to remove.
            Run(SwitchType.Save, 1f);
            Assert.True(File.Exists(SaveFile(1)));
            Run(SwitchType.Delete, 1f);
            Assert.False(engine.ProjectData.IsSwitchOn(SwitchType.Delete));
            Assert.False(File.Exists(SaveFile(1)));
        }

        [Fact]
        public void CopyWritesTheSameBytesToTheCopyIndexFile()
        {
            Run(SwitchType.Save, 1f);
            // The source is SaveFileIdx (1) and the target is SaveFileCopyIdx (3).
            engine.ProjectData.SetMemoryValue(MemoryType.SaveFileCopyIdx, 3f);
            Run(SwitchType.Copy, 1f);
            Assert.False(engine.ProjectData.IsSwitchOn(SwitchType.Copy));
            Assert.Equal(File.ReadAllBytes(SaveFile(1)), File.ReadAllBytes(SaveFile(3)));
        }

        [Fact]
        public void LoadInTrialModeIsRefusedAndOffersTheMarketplace()
        {
            engine.ProjectData.SetMemoryValue(MemoryType.Score, 4321f);
            Run(SwitchType.Save, 1f);
            // The score changes after the save, so a load that went through would bring back 4321.
            engine.ProjectData.SetMemoryValue(MemoryType.Score, 5f);
            TextWriter stdout = Console.Out;
            StringWriter printed = new StringWriter();
            // The guide messages are printed to the console, so the console is captured here and
            // restored in finally.
            Console.SetOut(printed);
            try
            {
                Run(SwitchType.Load, 1f);
                // The extra frames give the messages that follow the refusal time to be printed.
                Play.Frames(game, 2);
            }
            finally
            {
                Console.SetOut(stdout);
            }
            Assert.Contains("[Guide] Cannot Load in Trial Mode", printed.ToString());
            Assert.Contains("[Guide] Marketplace", printed.ToString());
            Assert.False(engine.ProjectData.IsSwitchOn(SwitchType.Load));
            // The score is still 5, which shows that nothing was loaded.
            Assert.Equal(5f, engine.ProjectData.GetMemoryValue(MemoryType.Score));
            Assert.False(Play.Exiting(game));
        }

        [Fact]
        public void LoadWhenPaidRestoresTheSavedMemoriesAndSwitches()
        {
            SwitchItem goal = engine.ProjectData.MaterialData.GetSwitchItem("StageGoal");
            engine.ProjectData.SetMemoryValue(MemoryType.Score, 4321f);
            goal.On = true;
            Run(SwitchType.Save, 1f);
            engine.ProjectData.SetMemoryValue(MemoryType.Score, 5f);
            goal.On = false;
            // Trial mode is switched off only for this load. It is turned back on in finally
            // because the static is shared with the other tests.
            Guide.IsTrialMode = false;
            try
            {
                Run(SwitchType.Load, 1f);
            }
            finally
            {
                Guide.IsTrialMode = true;
            }
            Assert.Equal(4321f, engine.ProjectData.GetMemoryValue(MemoryType.Score));
            Assert.True(goal.On);
        }

        [Fact]
        public void ASaveIndexOutsideOneToThreeDoesNothing()
        {
            // Both 4 and 0 fall outside 1–3. Not even the container folder may be created.
            Run(SwitchType.Save, 4f);
            Run(SwitchType.Save, 0f);
            Assert.Empty(Directory.GetFiles(saveRoot, "*", SearchOption.AllDirectories));
        }
    }
}
