/*
 * Wraps XNA Guide calls for trial mode, message boxes and the marketplace. TryToBuy is the entry
 * point the joypad helper calls. BuyNow acts only in trial mode while the Guide is closed. It
 * opens the marketplace for a gamer who is signed in to Live and allowed to purchase content, and
 * otherwise shows an authorisation error through ShowMessageBox, which does nothing while the
 * Guide is visible.
 */
using ACTKoolData;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace ACPlayer
{
    public static class PRIVARIOGuideHelpers
    {
        /// <summary>
        /// Only a true argument is written; passing false leaves Guide.SimulateTrialMode as it was.
        /// </summary>
        public static void SimulateTrialMode(bool yes_simulate)
        {
            if (yes_simulate)
            {
                Guide.SimulateTrialMode = yes_simulate;
                return;
            }
            return;
        }


        public static void ShowMessageBox_NotAuthorisedToBuy(PlayerIndex playerIndex)
        {
            PRIVARIOGuideHelpers.ShowMessageBox(playerIndex, "Cannot Purchase", "You do not have the necessary authorisation to buy this game");
        }
        public static void ShowMessageBox(PlayerIndex playerIndex, string title, string text)
        {
            bool canRequestGuideScreenNow = PRIVARIOGuideHelpers.CanRequestGuideScreenNow();
            if (!canRequestGuideScreenNow)
            {
                return;
            }
            string title2 = title;
            string text2 = text;
            string[] buttons = new string[]
            {
                "OK"
            };
            // Asynchronous call with no callback, so the pressed button is never collected; the
            // single OK button is the default at index 0.
            Guide.BeginShowMessageBox(title2, text2, buttons, 0, MessageBoxIcon.Error, null, null);
        }

        public static bool CanRequestGuideScreenNow()
        {
            return !PRIVARIOGuideHelpers.GuideIsVisible();
        }

        public static bool GuideIsVisible()
        {
            bool isVisible = Guide.IsVisible;
            return isVisible;
        }

        public static bool IsInTrialMode()
        {
            bool isTrialMode = Guide.IsTrialMode;
            return isTrialMode;
        }

        public static void TryToBuy(PlayerIndex joypad_i)
        {
            PRIVARIOGuideHelpers.BuyNow(joypad_i);
        }

        private static void BuyNow(PlayerIndex player_index)
        {
            // Becomes true when no gamer is signed in on that pad, or when the gamer lacks either
            // purchase privilege or Live sign-in; the error box then appears only if the Guide is
            // still closed.
            bool messageBoxNow = false;
            bool isTrialMode = Guide.IsTrialMode;
            if (isTrialMode)
            {
                bool isVisible = Guide.IsVisible;
                if (!isVisible)
                {
                    SignedInGamer signedInGamer = Gamer.SignedInGamers[player_index];
                    if (signedInGamer != null)
                    {
                        bool allowPurchaseContent = signedInGamer.Privileges.AllowPurchaseContent;
                        bool isSignedInToLive = signedInGamer.IsSignedInToLive;
                        if (allowPurchaseContent && isSignedInToLive)
                        {
                            // Guide visibility is checked again right before opening the
                            // marketplace; if it became visible, nothing is shown at all, because
                            // messageBoxNow stays false on this branch.
                            bool isVisible2 = Guide.IsVisible;
                            if (!isVisible2)
                            {
                                Guide.ShowMarketplace(player_index);
                            }
                        }
                        else
                        {
                            messageBoxNow = true;
                        }
                    }
                    else
                    {
                        messageBoxNow = true;
                    }
                    bool isVisible3 = Guide.IsVisible;
                    if ((messageBoxNow) && !isVisible3)
                    {
                        PRIVARIOGuideHelpers.ShowMessageBox_NotAuthorisedToBuy(player_index);
                    }
                }
            }
        }
    }
}
