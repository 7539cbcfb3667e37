/*
 * Starts the sample game and checks the engine's first state: the Top2D plug-in on the Title
 * canvas with a wipe running. After the fade-in frames the wipe is over, and the engine holds a
 * menu canvas object and an exit switch that is off.
 */
using ACPlayer;
using Microsoft.Xna.Framework;
using Xunit;

namespace ACTKool.Tests
{
    /// <summary>
    /// A game starts the engine on the sample project's start canvas.
    /// </summary>
    public class GameStartTests
    {
        [Fact]
        public void GameStartsOnTheTitleCanvasAndTheFadeInEnds()
        {
            Game game = Play.Start();
            ACPlayerEngine engine = Play.Engine(game);

            Assert.Equal("Top2D", engine.CurrentPlugInData.TypeName);
            Assert.Equal("Title", engine.CurrentPlugInCanvas.SrcData.Name);
            Assert.True(engine.Wiper.Wipe);
            Play.UntilWiped(game);
            Assert.False(engine.Wiper.Wipe);
            Assert.NotNull(engine.CurrentPlugInCanvas.MenuCanvasObject);
            Assert.NotNull(engine.ExitSwitchItem);
            Assert.False(engine.ExitSwitchItem.On);
        }
    }
}
