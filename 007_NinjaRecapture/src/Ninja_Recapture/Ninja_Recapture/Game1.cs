/*
 * Runs the game as a 1280x720 window and leaves its work to an ACPlayerEngine component, which
 * Initialize builds with a resource manager over the assembly's "Ninja_Recapture.Text" resources.
 * Each Update first checks the engine's exit switch and closes the game if it is on; otherwise
 * base.Update runs the components. Draw only calls the base method.
 */
using System.Resources;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using ACPlayer;

namespace Ninja_Recapture
{
    /// <summary>
    /// This is the main type for your game.
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        public const int ScreenWidth = 1280;
        public const int ScreenHeight = 720;

        GraphicsDeviceManager graphics;
        ACPlayerEngine acPlayerEngine;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            // These sizes are preferences that take effect when the graphics device is created.
            graphics.PreferredBackBufferWidth = Game1.ScreenWidth;
            graphics.PreferredBackBufferHeight = Game1.ScreenHeight;
            Content.RootDirectory = "Content";
        }

        protected override void Initialize()
        {
            acPlayerEngine = new ACPlayerEngine(this, new ResourceManager("Ninja_Recapture.Text", this.GetType().Assembly));
            // The engine is added before base.Initialize, which initializes the registered
            // components.
            this.Components.Add(acPlayerEngine);
            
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
            // ExitSwitchItem can be null, so it is checked before On. Returning skips base.Update,
            // so no component updates on the exit frame.
            if (acPlayerEngine.ExitSwitchItem != null &&
                acPlayerEngine.ExitSwitchItem.On)
            {
                this.Exit();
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
