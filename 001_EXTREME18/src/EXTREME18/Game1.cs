/*
 * Sets up a 1280x720 game, registers an ACPlayerEngine component that reads strings from this
 * assembly's EXTREME18.Text resources, and leaves loading and drawing to the component list. Each
 * Update checks for the START+BACK quick exit, then has PRIVARIOGame1Helpers copy the trial state
 * into the engine's project data before the components update.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Resources;
using ACPlayer;

namespace EXTREME18
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        public const Int32 ScreenWidth = 1280;
        public const Int32 ScreenHeight = 720;

        GraphicsDeviceManager graphics;

        ACPlayerEngine acPlayerEngine;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            // These sizes are only requests; the device manager applies them when it creates the
            // graphics device after the constructor.
            graphics.PreferredBackBufferWidth = ScreenWidth;
            graphics.PreferredBackBufferHeight = ScreenHeight;

            Content.RootDirectory = "Content";
        }

        protected override void Initialize()
        {

            // The component is added before base.Initialize, which initializes every registered
            // component, so it is set up along with them.
            acPlayerEngine = new ACPlayerEngine(this, new System.Resources.ResourceManager("EXTREME18.Text", this.GetType().Assembly));
            Components.Add(acPlayerEngine);


            base.Initialize();
        }

        protected override void LoadContent()
        {
        }

        protected override void UnloadContent()
        {
        }
        

        /// <param name="gameTime">Contains timing information for frame rate independent game logic.</param>
        protected override void Update(GameTime gameTime)
        {
            if (PRIVARIOGame1Helpers.TestForQuickExit_StartAndBack())
            {
                this.Exit();
            }
            // Runs before base.Update so the engine sees the refreshed trial switch in the same
            // frame.
            PRIVARIOGame1Helpers.TweakBeforeUpdate(acPlayerEngine, gameTime);
            base.Update(gameTime);
        }

        /// <param name="gameTime">Contains timing information for frame rate independent game logic.</param>
        protected override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
        }
    }
}
