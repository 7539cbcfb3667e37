/*
 * Turns raw gamepad readings for players one to four into per-frame ButtonType flag sets: held
 * (press), newly pressed (impact), just released, and an auto-repeat pulse. Update must run once
 * per frame before any query, because each player's inner record moves its current pad state into
 * the previous slot and rebuilds every flag from that pair. The left stick and the D-pad feed the
 * same direction flags, and the analog triggers count as buttons once they pass a threshold.
 * Callers query by player index through the outer class, which keeps the per-player records
 * private.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using System;

using ACTKoolData;

namespace ACPlayer
{
    class GameControllerState
    {
        /// <summary>
        /// The array position is the index that callers pass to GetButtonType and
        /// IsButtonPressImpact, so index 0 reads PlayerIndex.One.
        /// </summary>
        private static readonly PlayerIndex[] PlayerIndices ={
            PlayerIndex.One,
            PlayerIndex.Two,
            PlayerIndex.Three,
            PlayerIndex.Four,
        };
        /// <summary>
        /// 左スティックの方向保存判定の閾値
        /// </summary>
        private static readonly float StickPressMin = 0.3f;
        /// <summary>
        /// トリガーの押下判定の閾値
        /// </summary>
        private static readonly float TriggerPressMin = 0.5f;

        /// <summary>
        /// One record per player, created by the constructor in the same order as PlayerIndices;
        /// each record keeps its state between frames.
        /// </summary>
        private GameControllerStateInfo[] gameControllerStateInfos = new GameControllerStateInfo[PlayerIndices.Length];



        public GameControllerState()
        {
            for (int i = 0; i < PlayerIndices.Length; i++)
                gameControllerStateInfos[i] = new GameControllerStateInfo(PlayerIndices[i]);
        }



        /// <summary>
        /// Polls every player on each call, so impact, release and repeat flags last until the next
        /// call to Update.
        /// </summary>
        public void Update(TimeSpan elapsedGameTime)
        {
            foreach (var gameControllerStateInfo in gameControllerStateInfos)
                gameControllerStateInfo.Update(elapsedGameTime);
        }

        /// <summary>
        /// Returns one player's flag set for the requested status; an index of 4 or more yields
        /// ButtonType.None instead of reading the array.
        /// </summary>
        public ButtonType GetButtonType(int index, ButtonStatusType buttonStatusType)
        {
            if (index < gameControllerStateInfos.Length)
                return gameControllerStateInfos[index].GetButtonType(buttonStatusType);
            else
                return ButtonType.None;
        }

        /// <summary>
        /// Uses the same bounds rule as GetButtonType, but takes a raw XNA Buttons value, so it can
        /// test buttons that ButtonType does not map.
        /// </summary>
        public bool IsButtonPressImpact(int index, Buttons button)
        {
            if (index < gameControllerStateInfos.Length)
                return gameControllerStateInfos[index].IsButtonPressImpact(button);
            else
                return false;
        }



        /// <summary>
        /// Per-player record holding the last two GamePadState readings, the flag sets derived from
        /// them, and the timer that drives auto-repeat.
        /// </summary>
        private class GameControllerStateInfo
        {
            /// <summary>
            /// ゲームコントローラーのプレイヤーインデックス
            /// </summary>
            private readonly PlayerIndex playerIndex;
            /// <summary>
            /// 現在のGamePadの状態
            /// </summary>
            private GamePadState gamePadState;
            /// <summary>
            /// 直前のGamePadの状態
            /// </summary>
            private GamePadState prevGamePadState;

            /// <summary>
            /// Direction and button flags held down in the latest Update; the previous frame's
            /// value is kept only long enough to compute release and repeat.
            /// </summary>
            private ButtonType pressButtonType;
            /// <summary>
            /// Flags that were held last frame but are not held this frame.
            /// </summary>
            private ButtonType releaseButtonType;
            /// <summary>
            /// Flags that went from up to down between the last two readings.
            /// </summary>
            private ButtonType impactButtonType;
            /// <summary>
            /// Flags that are set only on frames where auto-repeat fires; on every other frame this
            /// is None.
            /// </summary>
            private ButtonType repeateButtonType;
            /// <summary>
            /// How long a press has been held, for repeat purposes: zero means idle, below
            /// RepeatFirstWaitTime means waiting for the first repeat, and after that it cycles
            /// between RepeatFirstWaitTime and RepeatFirstWaitTime + RepeatSecondWaitTime.
            /// </summary>
            private TimeSpan repeateTimeSpan;
            /// <summary>
            /// Seconds between the initial press and the first repeat.
            /// </summary>
            private static readonly float RepeatFirstWaitTime = 0.5f;
            /// <summary>
            /// Seconds between later repeats, about 0.133 s, or 7.5 per second.
            /// </summary>
            private static readonly float RepeatSecondWaitTime = 1F / 7.5F;



            public GameControllerStateInfo(PlayerIndex playerIndex)
            {
                this.playerIndex = playerIndex;
            }



            public void Update(TimeSpan elapsedGameTime)
            {
                // The previous reading must be saved before polling; otherwise impact detection
                // would compare a state with itself.
                prevGamePadState = gamePadState;
                gamePadState = GamePad.GetState(playerIndex);

                // Saved before the flags are cleared so that release and repeat can compare
                // against last frame's held flags.
                var pressButtonType_prev = pressButtonType;
                // releaseButtonType is left out here because it is fully reassigned further down.
                pressButtonType = impactButtonType = repeateButtonType = ButtonType.None;

                var stickLeft = gamePadState.ThumbSticks.Left;
                var stickLeft_prev = prevGamePadState.ThumbSticks.Left;

                // Stick Y counts as Up at 0.3 or more and as Down at -0.3 or less, and the else-if
                // allows only one of the two. Impact needs the previous reading to be on the other
                // side of that threshold: previous Y 0.2 and current 0.4 sets Up impact, but 0.35
                // followed by 0.9 does not.
                if (StickPressMin <= stickLeft.Y)
                {
                    pressButtonType |= ButtonType.Up;
                    if (StickPressMin > stickLeft_prev.Y)
                        impactButtonType |= ButtonType.Up;
                }
                else if (-StickPressMin >= stickLeft.Y)
                {
                    pressButtonType |= ButtonType.Down;
                    if (-StickPressMin < stickLeft_prev.Y)
                        impactButtonType |= ButtonType.Down;
                }

                // The X axis follows the same rule: Right at 0.3 or more, Left at -0.3 or less.
                if (StickPressMin <= stickLeft.X)
                {
                    pressButtonType |= ButtonType.Right;
                    if (StickPressMin > stickLeft_prev.X)
                        impactButtonType |= ButtonType.Right;
                }
                else if (-StickPressMin >= stickLeft.X)
                {
                    pressButtonType |= ButtonType.Left;
                    if (-StickPressMin < stickLeft_prev.X)
                        impactButtonType |= ButtonType.Left;
                }

                // The D-pad ORs into the same direction flags as the stick, so holding both still
                // sets each flag once; a D-pad edge adds impact even when the stick already held
                // that direction.
                if (gamePadState.DPad.Up == ButtonState.Pressed)
                {
                    pressButtonType |= ButtonType.Up;
                    if (prevGamePadState.DPad.Up == ButtonState.Released)
                        impactButtonType |= ButtonType.Up;
                }
                if (gamePadState.DPad.Down == ButtonState.Pressed)
                {
                    pressButtonType |= ButtonType.Down;
                    if (prevGamePadState.DPad.Down == ButtonState.Released)
                        impactButtonType |= ButtonType.Down;
                }
                if (gamePadState.DPad.Left == ButtonState.Pressed)
                {
                    pressButtonType |= ButtonType.Left;
                    if (prevGamePadState.DPad.Left == ButtonState.Released)
                        impactButtonType |= ButtonType.Left;
                }
                if (gamePadState.DPad.Right == ButtonState.Pressed)
                {
                    pressButtonType |= ButtonType.Right;
                    if (prevGamePadState.DPad.Right == ButtonState.Released)
                        impactButtonType |= ButtonType.Right;
                }

                // For face and shoulder buttons, impact is set when the button is pressed now and
                // was released in the previous reading.
                if (gamePadState.Buttons.A == ButtonState.Pressed)
                {
                    pressButtonType |= ButtonType.ButtonA;
                    if (prevGamePadState.Buttons.A == ButtonState.Released)
                        impactButtonType |= ButtonType.ButtonA;
                }
                if (gamePadState.Buttons.B == ButtonState.Pressed)
                {
                    pressButtonType |= ButtonType.ButtonB;
                    if (prevGamePadState.Buttons.B == ButtonState.Released)
                        impactButtonType |= ButtonType.ButtonB;
                }
                if (gamePadState.Buttons.X == ButtonState.Pressed)
                {
                    pressButtonType |= ButtonType.ButtonX;
                    if (prevGamePadState.Buttons.X == ButtonState.Released)
                        impactButtonType |= ButtonType.ButtonX;
                }
                if (gamePadState.Buttons.Y == ButtonState.Pressed)
                {
                    pressButtonType |= ButtonType.ButtonY;
                    if (prevGamePadState.Buttons.Y == ButtonState.Released)
                        impactButtonType |= ButtonType.ButtonY;
                }
                if (gamePadState.Buttons.LeftShoulder == ButtonState.Pressed)
                {
                    pressButtonType |= ButtonType.ButtonL;
                    if (prevGamePadState.Buttons.LeftShoulder == ButtonState.Released)
                        impactButtonType |= ButtonType.ButtonL;
                }
                if (gamePadState.Buttons.RightShoulder == ButtonState.Pressed)
                {
                    pressButtonType |= ButtonType.ButtonR;
                    if (prevGamePadState.Buttons.RightShoulder == ButtonState.Released)
                        impactButtonType |= ButtonType.ButtonR;
                }
                // The triggers are analog; at 0.5 or more they count as ZL and ZR, with impact
                // when the previous value was below 0.5.
                if (TriggerPressMin <= gamePadState.Triggers.Left)
                {
                    pressButtonType |= ButtonType.ButtonZL;
                    if (TriggerPressMin > prevGamePadState.Triggers.Left)
                        impactButtonType |= ButtonType.ButtonZL;
                }
                if (TriggerPressMin <= gamePadState.Triggers.Right)
                {
                    pressButtonType |= ButtonType.ButtonZR;
                    if (TriggerPressMin > prevGamePadState.Triggers.Right)
                        impactButtonType |= ButtonType.ButtonZR;
                }
                if (gamePadState.Buttons.Start == ButtonState.Pressed)
                {
                    pressButtonType |= ButtonType.ButtonStart;
                    if (prevGamePadState.Buttons.Start == ButtonState.Released)
                        impactButtonType |= ButtonType.ButtonStart;
                }
                // The Back button reports as ButtonSelect.
                if (gamePadState.Buttons.Back == ButtonState.Pressed)
                {
                    pressButtonType |= ButtonType.ButtonSelect;
                    if (prevGamePadState.Buttons.Back == ButtonState.Released)
                        impactButtonType |= ButtonType.ButtonSelect;
                }

                // Bits set last frame and clear now; for example, last frame Up|ButtonA and this
                // frame ButtonA gives Up.
                releaseButtonType = pressButtonType_prev & ~pressButtonType;

                // When idle, the timer starts only on a frame that goes from no flags to some
                // flags, and that same frame emits the held flags as a repeat, so Repeat also
                // fires on the initial press.
                if (repeateTimeSpan.TotalSeconds == 0)
                {
                    if (pressButtonType_prev == ButtonType.None && pressButtonType != ButtonType.None)
                    {
                        repeateTimeSpan += elapsedGameTime;
                        repeateButtonType = pressButtonType;
                    }
                }
                else if (repeateTimeSpan.TotalSeconds < RepeatFirstWaitTime)
                {
                    // While waiting for the first repeat, a full release resets to idle; moving
                    // from one held button to another keeps the timer running.
                    if (pressButtonType == ButtonType.None)
                        repeateTimeSpan = TimeSpan.Zero;
                    else
                        repeateTimeSpan += elapsedGameTime;
                }
                else
                {
                    // Once repeating, a full release returns to idle.
                    if (pressButtonType == ButtonType.None)
                        repeateTimeSpan = TimeSpan.Zero;
                    else
                    {
                        // Fires when this frame's step carries the timer past RepeatFirstWaitTime.
                        // With 0.1 s frames, the press frame sets the timer to 0.1 and fires.
                        // Frames at 0.2 through 0.5 stay silent. The step to 0.6 fires, the step
                        // to 0.7 passes 0.633 and snaps back to 0.5, and the next step to 0.6
                        // fires again, giving one repeat every 2 frames.
                        var prevTimeSpan = repeateTimeSpan.TotalSeconds;
                        repeateTimeSpan += elapsedGameTime;
                        var timeSpan = repeateTimeSpan.TotalSeconds;
                        if (prevTimeSpan <= RepeatFirstWaitTime && RepeatFirstWaitTime < timeSpan)
                            repeateButtonType = pressButtonType;
                        // Snapping back to exactly RepeatFirstWaitTime makes the next frame's step
                        // satisfy the firing test again; repeats follow the held flags of the
                        // firing frame, not the ones first pressed.
                        if (RepeatFirstWaitTime + RepeatSecondWaitTime <= timeSpan)
                            repeateTimeSpan = TimeSpan.FromSeconds(RepeatFirstWaitTime);
                    }
                }
            }

            /// <summary>
            /// Release and DownToUp return the same set; any other status value yields None.
            /// </summary>
            public ButtonType GetButtonType(ButtonStatusType buttonStatusType)
            {
                switch (buttonStatusType)
                {
                    case ButtonStatusType.Press:
                        return pressButtonType;
                    case ButtonStatusType.Release:
                    case ButtonStatusType.DownToUp:
                        return releaseButtonType;
                    case ButtonStatusType.Impact:
                        return impactButtonType;
                    case ButtonStatusType.Repeat:
                        return repeateButtonType;
                    default:return ButtonType.None;
                }
            }

            /// <summary>
            /// Detects an edge on a raw XNA button from the two readings of the last Update,
            /// returning true only on the frame the button changes from up to down.
            /// </summary>
            public bool IsButtonPressImpact(Buttons button)
            {
                if (gamePadState.IsButtonDown(button))
                    return prevGamePadState.IsButtonUp(button);
                else
                    return false;
            }
        }
    }
}
