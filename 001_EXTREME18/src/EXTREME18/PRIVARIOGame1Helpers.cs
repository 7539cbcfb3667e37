/*
 * Gamepad and platform-state helpers called from the game's Update. The quick-exit tests poll all
 * four pads on each call and OR the results, so one pad is enough. TweakBeforeUpdate copies
 * Guide.IsTrialMode into the material switch EWTTRIAL and stops quietly if the project data, its
 * material data or that switch is missing. The CheckGameItem routines look up a memory or switch
 * item by name or by system enum index, after checking the project and material data for null.
 * lastIsGuideUp is the only shared state.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;

using ACPlayer;

namespace EXTREME18
{
    public static class PRIVARIOGame1Helpers
    {
        /// <summary>
        /// Guide visibility from the previous call, used to tell a hidden-to-visible change apart
        /// from the Guide staying up.
        /// </summary>
        static bool lastIsGuideUp;

        static PRIVARIOGame1Helpers()
        {
            lastIsGuideUp = false;
        }

        public static void CheckGuideHasJustPoppedUp()
        {
            var nowGuideUp = Guide.IsVisible;
            // The inner branch is reached only on a call where the Guide is visible after a call
            // where it was not, because the field is updated on every call.
            if (nowGuideUp)
            {
                if (!lastIsGuideUp)
                {
                    // Guideが上がったんだよ！！
                }
            }
            lastIsGuideUp = nowGuideUp;
        }

        /// <summary>
        /// Returns true if one of the BACK buttons is pressed.
        /// </summary>
        public static bool TestForQuickExit_Back()
        {
            // Only Back is tested here, so one press on any of the four pads returns true.
            var b0 = GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed;
            var b1 = GamePad.GetState(PlayerIndex.Two).Buttons.Back == ButtonState.Pressed;
            var b2 = GamePad.GetState(PlayerIndex.Three).Buttons.Back == ButtonState.Pressed;
            var b3 = GamePad.GetState(PlayerIndex.Four).Buttons.Back == ButtonState.Pressed;

            return b0 || b1 || b2 || b3;
        }


        /// <summary>
        /// Returns true if any of the GamePads has pressed START and BACK simultaneously.
        /// </summary>
        public static bool TestForQuickExit_StartAndBack()
        {
            // Each pad's state is read once so both buttons come from one snapshot. Both must be
            // down on the same pad: Back on pad one with Start on pad two gives false.
            var s0 = GamePad.GetState(PlayerIndex.One);
            var s1 = GamePad.GetState(PlayerIndex.Two);
            var s2 = GamePad.GetState(PlayerIndex.Three);
            var s3 = GamePad.GetState(PlayerIndex.Four);

            var b0 = (s0.IsButtonDown(Buttons.Back) && s0.IsButtonDown(Buttons.Start));
            var b1 = (s1.IsButtonDown(Buttons.Back) && s1.IsButtonDown(Buttons.Start));
            var b2 = (s2.IsButtonDown(Buttons.Back) && s2.IsButtonDown(Buttons.Start));
            var b3 = (s3.IsButtonDown(Buttons.Back) && s3.IsButtonDown(Buttons.Start));

            return b0 || b1 || b2 || b3;
        }

        public static void TweakBeforeUpdate(ACPlayerEngine acPlayerEngine, GameTime gameTime)
        {
            var pd = acPlayerEngine.ProjectData;

            UpdateTrialSwitchState(pd);
        }

        private static void UpdateTrialSwitchState(ACTKoolData.ProjectData pd)
        {
            if (pd == null)
                return;

            var mat = pd.MaterialData;
            if (mat == null)
                return;

            var sw = pd.MaterialData.GetSwitchItem("EWTTRIAL");
            if (sw == null)
                return;

            // This is reassigned on every Update, so if IsTrialMode changes while the game runs,
            // the switch follows on the next frame.
            var isTrial = Guide.IsTrialMode;
            
            sw.On = isTrial;
        }

        private static void CheckGameItem_UserMemory(string memoryName, ACTKoolData.ProjectData pd)
        {
            if (pd == null)
                return;

            var mat = pd.MaterialData;
            if (mat == null)
                return;

            var mem = mat.GetMemoryItem(memoryName);
            if (mem == null)
                return;

            var memoryValue = mem.Value;

            mem.Value = 3.0f;
        }

        private static void CheckGameItem_SystemMemory(ACTKoolData.Material.MemoryType systemMemoryName, ACTKoolData.ProjectData pd)
        {
            if (pd == null)
                return;

            var mat = pd.MaterialData;
            if (mat == null)
                return;

            // The enum value cast to int is the index into SystemMemoryItems, so the enum order
            // has to match that array's layout.
            var mem = mat.SystemMemoryItems[(int)systemMemoryName];
            if (mem == null)
                return;

            var memoryValue = mem.Value;
        }

        private static void CheckGameItem_UserSwitch(string switchName, ACTKoolData.ProjectData pd)
        {
            // Here a null switch name also returns early, before GetSwitchItem is reached.
            if (pd == null || switchName == null)
                return;

            var mat = pd.MaterialData;
            if (mat == null)
                return;

            var sw = pd.MaterialData.GetSwitchItem(switchName);
            if (sw == null)
                return;

            var switchOn = sw.On;
        }

        private static void CheckGameItem_SystemSwitch(ACTKoolData.Material.SwitchType systemSwitchName, ACTKoolData.ProjectData pd)
        {
            if (pd == null)
                return;

            var mat = pd.MaterialData;
            if (mat == null)
                return;

            // The same enum-as-index lookup, here into SystemSwitchItems.
            var sw = mat.SystemSwitchItems[(int)systemSwitchName];

            var switchOn = sw.On;
        }

    }
}
