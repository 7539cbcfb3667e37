using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using System;

using ACTBl = ACTKoolData.ButtonType;
using ActBst = ACTKoolData.ButtonStatusType;

namespace ACPlayer
{
    class GameControllerState
    {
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

        private GameControllerStateInfo[] gameControllerStateInfos = new GameControllerStateInfo[PlayerIndices.Length];



        public GameControllerState()
        {
            for (int i = 0; i < PlayerIndices.Length; i++)
                gameControllerStateInfos[i] = new GameControllerStateInfo(PlayerIndices[i]);
        }



        public void Update(TimeSpan elapsedGameTime)
        {
            foreach (var gameControllerStateInfo in gameControllerStateInfos)
                gameControllerStateInfo.Update(elapsedGameTime);
        }

        public ACTBl GetButtonType(int index, ActBst buttonStatusType)
        {
            if (index < gameControllerStateInfos.Length)
                return gameControllerStateInfos[index].GetButtonType(buttonStatusType);
            else
                return ACTBl.None;
        }

        public bool IsButtonPressImpact(int index, Buttons button)
        {
            if (index < gameControllerStateInfos.Length)
                return gameControllerStateInfos[index].IsButtonPressImpact(button);
            else
                return false;
        }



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

            private ACTBl pressButtonType;
            private ACTBl releaseButtonType;
            private ACTBl impactButtonType;
            private ACTBl repeateButtonType;
            private TimeSpan repeateTimeSpan;
            private static readonly float RepeatFirstWaitTime = 0.5f;
            private static readonly float RepeatSecondWaitTime = 1F / 7.5F;



            public GameControllerStateInfo(PlayerIndex playerIndex)
            {
                this.playerIndex = playerIndex;
            }



            public void Update(TimeSpan elapsedGameTime)
            {
                prevGamePadState = gamePadState;
                gamePadState = GamePad.GetState(playerIndex);

                var pressButtonType_prev = pressButtonType;
                pressButtonType = impactButtonType = repeateButtonType = ACTBl.None;

                var stickLeft = gamePadState.ThumbSticks.Left;
                var stickLeft_prev = prevGamePadState.ThumbSticks.Left;

                if (StickPressMin <= stickLeft.Y)
                {
                    pressButtonType |= ACTBl.Up;
                    if (StickPressMin > stickLeft_prev.Y)
                        impactButtonType |= ACTBl.Up;
                }
                else if (-StickPressMin >= stickLeft.Y)
                {
                    pressButtonType |= ACTBl.Down;
                    if (-StickPressMin < stickLeft_prev.Y)
                        impactButtonType |= ACTBl.Down;
                }

                if (StickPressMin <= stickLeft.X)
                {
                    pressButtonType |= ACTBl.Right;
                    if (StickPressMin > stickLeft_prev.X)
                        impactButtonType |= ACTBl.Right;
                }
                else if (-StickPressMin >= stickLeft.X)
                {
                    pressButtonType |= ACTBl.Left;
                    if (-StickPressMin < stickLeft_prev.X)
                        impactButtonType |= ACTBl.Left;
                }

                if (gamePadState.DPad.Up == ButtonState.Pressed)
                {
                    pressButtonType |= ACTBl.Up;
                    if (prevGamePadState.DPad.Up == ButtonState.Released)
                        impactButtonType |= ACTBl.Up;
                }
                if (gamePadState.DPad.Down == ButtonState.Pressed)
                {
                    pressButtonType |= ACTBl.Down;
                    if (prevGamePadState.DPad.Down == ButtonState.Released)
                        impactButtonType |= ACTBl.Down;
                }
                if (gamePadState.DPad.Left == ButtonState.Pressed)
                {
                    pressButtonType |= ACTBl.Left;
                    if (prevGamePadState.DPad.Left == ButtonState.Released)
                        impactButtonType |= ACTBl.Left;
                }
                if (gamePadState.DPad.Right == ButtonState.Pressed)
                {
                    pressButtonType |= ACTBl.Right;
                    if (prevGamePadState.DPad.Right == ButtonState.Released)
                        impactButtonType |= ACTBl.Right;
                }

                if (gamePadState.Buttons.A == ButtonState.Pressed)
                {
                    pressButtonType |= ACTBl.ButtonA;
                    if (prevGamePadState.Buttons.A == ButtonState.Released)
                        impactButtonType |= ACTBl.ButtonA;
                }
                if (gamePadState.Buttons.B == ButtonState.Pressed)
                {
                    pressButtonType |= ACTBl.ButtonB;
                    if (prevGamePadState.Buttons.B == ButtonState.Released)
                        impactButtonType |= ACTBl.ButtonB;
                }
                if (gamePadState.Buttons.X == ButtonState.Pressed)
                {
                    pressButtonType |= ACTBl.ButtonX;
                    if (prevGamePadState.Buttons.X == ButtonState.Released)
                        impactButtonType |= ACTBl.ButtonX;
                }
                if (gamePadState.Buttons.Y == ButtonState.Pressed)
                {
                    pressButtonType |= ACTBl.ButtonY;
                    if (prevGamePadState.Buttons.Y == ButtonState.Released)
                        impactButtonType |= ACTBl.ButtonY;
                }
                if (gamePadState.Buttons.LeftShoulder == ButtonState.Pressed)
                {
                    pressButtonType |= ACTBl.ButtonL;
                    if (prevGamePadState.Buttons.LeftShoulder == ButtonState.Released)
                        impactButtonType |= ACTBl.ButtonL;
                }
                if (gamePadState.Buttons.RightShoulder == ButtonState.Pressed)
                {
                    pressButtonType |= ACTBl.ButtonR;
                    if (prevGamePadState.Buttons.RightShoulder == ButtonState.Released)
                        impactButtonType |= ACTBl.ButtonR;
                }
                if (TriggerPressMin <= gamePadState.Triggers.Left)
                {
                    pressButtonType |= ACTBl.ButtonZL;
                    if (TriggerPressMin > prevGamePadState.Triggers.Left)
                        impactButtonType |= ACTBl.ButtonZL;
                }
                if (TriggerPressMin <= gamePadState.Triggers.Right)
                {
                    pressButtonType |= ACTBl.ButtonZR;
                    if (TriggerPressMin > prevGamePadState.Triggers.Right)
                        impactButtonType |= ACTBl.ButtonZR;
                }
                if (gamePadState.Buttons.Start == ButtonState.Pressed)
                {
                    pressButtonType |= ACTBl.ButtonStart;
                    if (prevGamePadState.Buttons.Start == ButtonState.Released)
                        impactButtonType |= ACTBl.ButtonStart;
                }
                if (gamePadState.Buttons.Back == ButtonState.Pressed)
                {
                    pressButtonType |= ACTBl.ButtonSelect;
                    if (prevGamePadState.Buttons.Back == ButtonState.Released)
                        impactButtonType |= ACTBl.ButtonSelect;
                }

                releaseButtonType = pressButtonType_prev & ~pressButtonType;

                if (repeateTimeSpan.TotalSeconds == 0)
                {
                    if (pressButtonType_prev == ACTBl.None && pressButtonType != ACTBl.None)
                    {
                        repeateTimeSpan += elapsedGameTime;
                        repeateButtonType = pressButtonType;
                    }
                }
                else if (repeateTimeSpan.TotalSeconds < RepeatFirstWaitTime)
                {
                    if (pressButtonType == ACTBl.None)
                        repeateTimeSpan = TimeSpan.Zero;
                    else
                        repeateTimeSpan += elapsedGameTime;
                }
                else
                {
                    if (pressButtonType == ACTBl.None)
                        repeateTimeSpan = TimeSpan.Zero;
                    else
                    {
                        var prevTimeSpan = repeateTimeSpan.TotalSeconds;
                        repeateTimeSpan += elapsedGameTime;
                        var timeSpan = repeateTimeSpan.TotalSeconds;
                        if (prevTimeSpan <= RepeatFirstWaitTime && RepeatFirstWaitTime < timeSpan)
                            repeateButtonType = pressButtonType;
                        if (RepeatFirstWaitTime + RepeatSecondWaitTime <= timeSpan)
                            repeateTimeSpan = TimeSpan.FromSeconds(RepeatFirstWaitTime);
                    }
                }
            }

            public ACTBl GetButtonType(ActBst buttonStatusType)
            {
                switch (buttonStatusType)
                {
                    case ActBst.Press:
                        return pressButtonType;
                    case ActBst.Release:
                    case ActBst.DownToUp:
                        return releaseButtonType;
                    case ActBst.Impact:
                        return impactButtonType;
                    case ActBst.Repeat:
                        return repeateButtonType;
                    default:return ACTBl.None;
                }
            }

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
