/*
 * Runs the game through an ACPlayerEngine component that reads text from resources embedded in
 * this assembly; base Update and Draw drive it each frame, and Update closes the game once the
 * engine's exit switch item is on.
 */
namespace Island_Adventure_II
{
    using ACPlayer;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using System.Resources;
    
    public class Game1 : Game
    {
        public const int ScreenWidth = 1280;
        public const int ScreenHeight = 720;

        GraphicsDeviceManager graphics;
        private ACPlayer.ACPlayerEngine acPlayerEngine;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth  = Game1.ScreenWidth;
            graphics.PreferredBackBufferHeight = Game1.ScreenHeight;
            Content.RootDirectory = "Content";
        }

        protected override void Initialize()
        {
            this.acPlayerEngine = new ACPlayer.ACPlayerEngine(this, new System.Resources.ResourceManager("Island_Adventure_II.Text", this.GetType().Assembly));
            // Added before base.Initialize so the framework initializes the engine along with any
            // other components.
            this.Components.Add(this.acPlayerEngine);
            base.Initialize();
        }

        protected override void LoadContent()
        {
           
        }

        protected override void UnloadContent()
        {
        }

        protected override void Update(GameTime gameTime)
        {
            // Exit game.
            if (this.acPlayerEngine.ExitSwitchItem != null && this.acPlayerEngine.ExitSwitchItem.On)
            {
                this.Exit();
                // Returning here skips base.Update, so no component updates on the frame the game
                // exits.
                return;
            }

            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
        }
    }
}
