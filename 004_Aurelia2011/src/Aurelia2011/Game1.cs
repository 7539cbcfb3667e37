#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using ACTKoolData;
using ACPlayer;
using System.Resources;
using System.Reflection;
#endregion

namespace Aurelia2011
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;

        public const int ScreenWidth = 1280;
        public const int ScreenHeight = 720;

        ACPlayerEngine acPlayerEngine;


        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);

            // Back buffer preferences set here take effect when Run creates the graphics device.
            // Changing them after that needs ApplyChanges. The sizes are requests, so the real
            // buffer can differ.
            graphics.PreferredBackBufferWidth = ScreenWidth;
            graphics.PreferredBackBufferHeight = ScreenHeight;

            Content.RootDirectory = "Content";
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
           // The base name must match an embedded resource in this assembly. A mismatch only
           // surfaces as an exception when a string is first looked up.
           acPlayerEngine = new ACPlayerEngine(this ,
               new ResourceManager("Aurelia2011.Text",
               this.GetType().Assembly) 
               );

            // Added before base.Initialize so it is initialized with the other components.
            // base.Update and base.Draw then drive it each frame.
            Components.Add(acPlayerEngine);

            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
        }



        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
          if(PRIVARIOGame1Helpers.TestForQuickExit_StartAndBack())
                this.Exit();

          // Runs before base.Update, so its changes land before the engine's own update this
          // frame.
          PRIVARIOGame1Helpers.TweakBeforeUpdate(acPlayerEngine, gameTime);

            base.Update(gameTime);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            // Nothing is drawn here, so all rendering comes from drawable components.
            base.Draw(gameTime);
        }
    }
}
