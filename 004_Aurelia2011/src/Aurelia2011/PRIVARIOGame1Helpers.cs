using ACPlayer;
using ACTKoolData;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Resources;

namespace Aurelia2011
{
    /// <summary>
    /// My extension of class Game1, aka ACPlayer 
    /// </summary>
    public static class PRIVARIOGame1Helpers
    {

        static bool lastIsGuideUp;
        static PRIVARIOGame1Helpers()
        {
            lastIsGuideUp = false;
        }

        /// <summary>
        /// Hook to adjust the volume after the Content is loaded. Currently does nothing.
        /// </summary>
        /// <param name="aEngine"></param>
        public static void AdjustVolume(AudioEngine aEngine)
        {
        }


        /// <summary>
        /// Remembers whether the guide is currently visible
        /// </summary>
        public static void CheckGuideHasJustPoppedUp()
        {
            bool nowshows = Guide.IsVisible;
            lastIsGuideUp = nowshows;
        }


        /// <summary>
        /// Uses the Back button as the quick exit button
        /// </summary>
        /// <returns></returns>
        public static bool TestForQuickExit_Back()
        {
            // All four controllers are polled; Back on any one of them is enough.
            bool p0 = GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed;
            bool p1 = GamePad.GetState(PlayerIndex.Two).Buttons.Back == ButtonState.Pressed;
            bool p2 = GamePad.GetState(PlayerIndex.Three).Buttons.Back == ButtonState.Pressed;
            bool p3 = GamePad.GetState(PlayerIndex.Four).Buttons.Back == ButtonState.Pressed;

            return p0 || p1 || p2 || p3;
        }

        /// <summary>
        /// Use the start + back buttons as the quit or guide up button, like on XBLA
        /// </summary>
        /// <returns></returns>
        public static bool TestForQuickExit_StartAndBack()
        {
            GamePadState gps0 = GamePad.GetState(PlayerIndex.One);
            GamePadState gps1 = GamePad.GetState(PlayerIndex.Two);
            GamePadState gps2 = GamePad.GetState(PlayerIndex.Three);
            GamePadState gps3 = GamePad.GetState(PlayerIndex.Four);

            // Both buttons must be held on the same controller. Start on one pad and Back on
            // another does not count.
            bool gps0down = gps0.IsButtonDown(Buttons.Back) && gps0.IsButtonDown(Buttons.Start);
            bool gps1down = gps1.IsButtonDown(Buttons.Back) && gps1.IsButtonDown(Buttons.Start);
            bool gps2down = gps2.IsButtonDown(Buttons.Back) && gps2.IsButtonDown(Buttons.Start);
            bool gps3down = gps3.IsButtonDown(Buttons.Back) && gps3.IsButtonDown(Buttons.Start);

            if( gps0down || gps1down || gps2down)
                return true;

            return gps3down;
        }

        /// <summary>
        /// Runs before each update so project switches reflect the current platform state.
        /// </summary>
        public static void TweakBeforeUpdate(ACPlayerEngine acPlayerEngine, GameTime gameTime)
        {
           
            ProjectData projectData = acPlayerEngine.ProjectData;
            UpdateTrialSwitchState(projectData);


        }

        static void UpdateTrialSwitchState(ProjectData pd)
        {
            // If the project, its material data or the "PRIVARIOTrial" switch is missing, it
            // returns without change, so projects without that switch are unaffected.
            if (pd == null) return;
            ACTKoolData.Material.MaterialData m = pd.MaterialData;
            if (m == null) return;
            ACTKoolData.Material.SwitchItem si = pd.MaterialData.GetSwitchItem("PRIVARIOTrial");
            if (si == null) return;

            // Read again on every call, so the switch follows the trial state as it changes.
            bool istrial = Guide.IsTrialMode;
            si.On = istrial;
        }

    }
}
