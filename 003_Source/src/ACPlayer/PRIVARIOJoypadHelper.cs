/*
 * Merges the four gamepads into one virtual GamePadState and watches for a purchase press.
 * GetJoypadInputForAll polls every pad, ORs buttons and D-pad directions across them, and takes
 * each stick axis from whichever pad deflects it most. It then runs CheckForBuy before copying the
 * current states into the _Old fields. That order matters: CheckForBuy compares this frame's
 * states with the previous frame's, so it must run before the copy. Triggers are not merged and
 * come back at their default.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace ACPlayer
{
	public static class PRIVARIOJoypadHelper
	{
    /// <summary>
    /// Previous-frame states, written at the end of each GetJoypadInputForAll call and read only by
    /// CheckForBuy to detect earlier presses.
    /// </summary>
    public static GamePadState gps1_Old;
    public static GamePadState gps2_Old;
    public static GamePadState gps3_Old;
    public static GamePadState gps4_Old;
    /// <summary>
    /// Current-frame states, refreshed at the start of each GetJoypadInputForAll call; they are
    /// static, so every caller shares them.
    /// </summary>
    public static GamePadState gps1;
    public static GamePadState gps2;
    public static GamePadState gps3;
    public static GamePadState gps4;


    /// <summary>
    /// Default states report every button as Released, so before the first poll no old press can
    /// block a purchase.
    /// </summary>
    static PRIVARIOJoypadHelper()
    {
      gps1_Old = default(GamePadState);
      gps2_Old = default(GamePadState);
      gps3_Old = default(GamePadState);
      gps4_Old = default(GamePadState);
      gps1 = default(GamePadState);
      gps2 = default(GamePadState);
      gps3 = default(GamePadState);
      gps4 = default(GamePadState);
    }


    /// <summary>
    /// Meant to run once per frame: a second call in the same frame would see old and current
    /// states that are identical.
    /// </summary>
    public static GamePadState GetJoypadInputForAll()
    {
      PRIVARIOJoypadHelper.gps1 = GamePad.GetState(PlayerIndex.One);
      PRIVARIOJoypadHelper.gps2 = GamePad.GetState(PlayerIndex.Two);
      PRIVARIOJoypadHelper.gps3 = GamePad.GetState(PlayerIndex.Three);
      PRIVARIOJoypadHelper.gps4 = GamePad.GetState(PlayerIndex.Four);

      // A direction counts as pressed if any one of the four pads holds it.
      bool isLeft = (PRIVARIOJoypadHelper.gps1.DPad.Left == ButtonState.Pressed ||
					PRIVARIOJoypadHelper.gps2.DPad.Left == ButtonState.Pressed ||
					PRIVARIOJoypadHelper.gps3.DPad.Left == ButtonState.Pressed ||
					PRIVARIOJoypadHelper.gps4.DPad.Left == ButtonState.Pressed);

      bool isRight = (PRIVARIOJoypadHelper.gps1.DPad.Right == ButtonState.Pressed ||
					PRIVARIOJoypadHelper.gps2.DPad.Right == ButtonState.Pressed ||
					PRIVARIOJoypadHelper.gps3.DPad.Right == ButtonState.Pressed ||
					PRIVARIOJoypadHelper.gps4.DPad.Right == ButtonState.Pressed);

      bool isUp = (PRIVARIOJoypadHelper.gps1.DPad.Up == ButtonState.Pressed ||
					PRIVARIOJoypadHelper.gps2.DPad.Up == ButtonState.Pressed ||
					PRIVARIOJoypadHelper.gps3.DPad.Up == ButtonState.Pressed ||
					PRIVARIOJoypadHelper.gps4.DPad.Up == ButtonState.Pressed);

      bool isDown = (PRIVARIOJoypadHelper.gps1.DPad.Down == ButtonState.Pressed ||
					PRIVARIOJoypadHelper.gps2.DPad.Down == ButtonState.Pressed ||
					PRIVARIOJoypadHelper.gps3.DPad.Down == ButtonState.Pressed ||
					PRIVARIOJoypadHelper.gps4.DPad.Down == ButtonState.Pressed);

      // Opposite directions cancel. For example, pad 1 holding Left while pad 2 holds Right yields
      // neither, so consumers never see both at once.
      if (isLeft && isRight)
      {
        isLeft = false;
        isRight = false;
      }
      if (isUp && isDown)
      {
        isUp = false;
        isDown = false;
      }
      // GamePadDPad takes up, down, left and right in that order.
      GamePadDPad dpad = new GamePadDPad(
				isUp ? ButtonState.Pressed : ButtonState.Released,
				isDown ? ButtonState.Pressed : ButtonState.Released,
				isLeft ? ButtonState.Pressed : ButtonState.Released,
				isRight ? ButtonState.Pressed : ButtonState.Released);

      bool isA = PRIVARIOJoypadHelper.gps1.Buttons.A == ButtonState.Pressed ||
			PRIVARIOJoypadHelper.gps2.Buttons.A == ButtonState.Pressed ||
			PRIVARIOJoypadHelper.gps3.Buttons.A == ButtonState.Pressed ||
			PRIVARIOJoypadHelper.gps4.Buttons.A == ButtonState.Pressed;

      bool isB = PRIVARIOJoypadHelper.gps1.Buttons.B == ButtonState.Pressed ||
			PRIVARIOJoypadHelper.gps2.Buttons.B == ButtonState.Pressed ||
			PRIVARIOJoypadHelper.gps3.Buttons.B == ButtonState.Pressed ||
			PRIVARIOJoypadHelper.gps4.Buttons.B == ButtonState.Pressed;

      bool isX = PRIVARIOJoypadHelper.gps1.Buttons.X == ButtonState.Pressed ||
			PRIVARIOJoypadHelper.gps2.Buttons.X == ButtonState.Pressed ||
			PRIVARIOJoypadHelper.gps3.Buttons.X == ButtonState.Pressed ||
			PRIVARIOJoypadHelper.gps4.Buttons.X == ButtonState.Pressed;

      bool isY = PRIVARIOJoypadHelper.gps1.Buttons.Y == ButtonState.Pressed ||
			PRIVARIOJoypadHelper.gps2.Buttons.Y == ButtonState.Pressed ||
			PRIVARIOJoypadHelper.gps3.Buttons.Y == ButtonState.Pressed ||
			PRIVARIOJoypadHelper.gps4.Buttons.Y == ButtonState.Pressed;

      bool LeftShoulder = PRIVARIOJoypadHelper.gps1.Buttons.LeftShoulder == ButtonState.Pressed ||
			PRIVARIOJoypadHelper.gps2.Buttons.LeftShoulder == ButtonState.Pressed ||
			PRIVARIOJoypadHelper.gps3.Buttons.LeftShoulder == ButtonState.Pressed ||
			PRIVARIOJoypadHelper.gps4.Buttons.LeftShoulder == ButtonState.Pressed;

      bool RightShoulder = PRIVARIOJoypadHelper.gps1.Buttons.RightShoulder == ButtonState.Pressed ||
			PRIVARIOJoypadHelper.gps2.Buttons.RightShoulder == ButtonState.Pressed ||
			PRIVARIOJoypadHelper.gps3.Buttons.RightShoulder == ButtonState.Pressed ||
			PRIVARIOJoypadHelper.gps4.Buttons.RightShoulder == ButtonState.Pressed;

      bool Start = (PRIVARIOJoypadHelper.gps1.Buttons.Start == ButtonState.Pressed ||
					PRIVARIOJoypadHelper.gps2.Buttons.Start == ButtonState.Pressed ||
					PRIVARIOJoypadHelper.gps3.Buttons.Start == ButtonState.Pressed ||
					PRIVARIOJoypadHelper.gps4.Buttons.Start == ButtonState.Pressed);

      // This flag is the Back button ORed over all pads and is emitted as Buttons.Back.
      bool Log_Down = (PRIVARIOJoypadHelper.gps1.Buttons.Back == ButtonState.Pressed ||
					 PRIVARIOJoypadHelper.gps2.Buttons.Back == ButtonState.Pressed ||
					 PRIVARIOJoypadHelper.gps3.Buttons.Back == ButtonState.Pressed ||
					 PRIVARIOJoypadHelper.gps4.Buttons.Back == ButtonState.Pressed);

      // Starts from zero and ORs in one Buttons flag per merged press; buttons not listed here,
      // such as the stick clicks, always read Released in the result.
      GamePadButtons gpb_s = new GamePadButtons(
                0 |
                (isA ? Buttons.A : 0) |
				(isB ? Buttons.B : 0) |
                (isX ? Buttons.X : 0) |
				(isY ? Buttons.Y : 0) |
				(LeftShoulder ? Buttons.LeftShoulder : 0) |
				(RightShoulder ? Buttons.RightShoulder : 0) |
				(Start ? Buttons.Start : 0) |
				(Log_Down ? Buttons.Back : 0)
      );

      // Each axis is chosen independently, so the X and Y of one stick can come from different
      // pads.
      float left_x = GetJoypadInputSelector(
							PRIVARIOJoypadHelper.gps1.ThumbSticks.Left.X,
							PRIVARIOJoypadHelper.gps2.ThumbSticks.Left.X,
							PRIVARIOJoypadHelper.gps3.ThumbSticks.Left.X,
							PRIVARIOJoypadHelper.gps4.ThumbSticks.Left.X);
      float left_y = GetJoypadInputSelector(
							PRIVARIOJoypadHelper.gps1.ThumbSticks.Left.Y,
							PRIVARIOJoypadHelper.gps2.ThumbSticks.Left.Y,
							PRIVARIOJoypadHelper.gps3.ThumbSticks.Left.Y,
							PRIVARIOJoypadHelper.gps4.ThumbSticks.Left.Y);
      float right_x = GetJoypadInputSelector(
							PRIVARIOJoypadHelper.gps1.ThumbSticks.Right.X,
							PRIVARIOJoypadHelper.gps2.ThumbSticks.Right.X,
							PRIVARIOJoypadHelper.gps3.ThumbSticks.Right.X,
							PRIVARIOJoypadHelper.gps4.ThumbSticks.Right.X);
      float right_y = GetJoypadInputSelector(
							PRIVARIOJoypadHelper.gps1.ThumbSticks.Right.Y,
							PRIVARIOJoypadHelper.gps2.ThumbSticks.Right.Y,
							PRIVARIOJoypadHelper.gps3.ThumbSticks.Right.Y,
							PRIVARIOJoypadHelper.gps4.ThumbSticks.Right.Y);

      // Must run before the old states are overwritten below, or its previous-frame checks would
      // compare the frame against itself.
      PRIVARIOJoypadHelper.CheckForBuy();

      PRIVARIOJoypadHelper.gps1_Old = PRIVARIOJoypadHelper.gps1;
      PRIVARIOJoypadHelper.gps2_Old = PRIVARIOJoypadHelper.gps2;
      PRIVARIOJoypadHelper.gps3_Old = PRIVARIOJoypadHelper.gps3;
      PRIVARIOJoypadHelper.gps4_Old = PRIVARIOJoypadHelper.gps4;

      // Triggers are passed as default, so both read zero in the returned state.
      GamePadThumbSticks gpts = new GamePadThumbSticks(new Vector2(left_x, left_y), new Vector2(right_x, right_y));
      return new GamePadState(gpts, default(GamePadTriggers), gpb_s, dpad);
    }

    /// <summary>
    /// Calls TryToBuy only while the purchase flag is set and X is down on some pad, with A, B and
    /// Y up on every pad both this frame and last. X's own previous state is not part of the test,
    /// so each frame X stays held under these conditions calls TryToBuy again. BuyNow then does
    /// nothing once the Guide is visible.
    /// </summary>
    private static void CheckForBuy()
    {
      if (!EWTACPlayerHelpers.IsOnPurchaseScreen)
      {
        return;
      }
      bool IsOff_Old = PRIVARIOJoypadHelper.gps1_Old.Buttons.A == ButtonState.Pressed ||
        PRIVARIOJoypadHelper.gps2_Old.Buttons.A == ButtonState.Pressed ||
        PRIVARIOJoypadHelper.gps3_Old.Buttons.A == ButtonState.Pressed ||
        PRIVARIOJoypadHelper.gps4_Old.Buttons.A == ButtonState.Pressed;

      bool IsOn_Old = PRIVARIOJoypadHelper.gps1_Old.Buttons.B == ButtonState.Pressed ||
        PRIVARIOJoypadHelper.gps2_Old.Buttons.B == ButtonState.Pressed ||
        PRIVARIOJoypadHelper.gps3_Old.Buttons.B == ButtonState.Pressed ||
        PRIVARIOJoypadHelper.gps4_Old.Buttons.B == ButtonState.Pressed;

      bool IsSet_Old = PRIVARIOJoypadHelper.gps1_Old.Buttons.Y == ButtonState.Pressed ||
        PRIVARIOJoypadHelper.gps2_Old.Buttons.Y == ButtonState.Pressed ||
        PRIVARIOJoypadHelper.gps3_Old.Buttons.Y == ButtonState.Pressed ||
        PRIVARIOJoypadHelper.gps4_Old.Buttons.Y == ButtonState.Pressed;

      bool IsOff = PRIVARIOJoypadHelper.gps1.Buttons.A == ButtonState.Pressed ||
        PRIVARIOJoypadHelper.gps2.Buttons.A == ButtonState.Pressed ||
        PRIVARIOJoypadHelper.gps3.Buttons.A == ButtonState.Pressed ||
        PRIVARIOJoypadHelper.gps4.Buttons.A == ButtonState.Pressed;

      bool IsOn = PRIVARIOJoypadHelper.gps1.Buttons.B == ButtonState.Pressed ||
        PRIVARIOJoypadHelper.gps2.Buttons.B == ButtonState.Pressed ||
        PRIVARIOJoypadHelper.gps3.Buttons.B == ButtonState.Pressed ||
        PRIVARIOJoypadHelper.gps4.Buttons.B == ButtonState.Pressed;

      bool IsCon = PRIVARIOJoypadHelper.gps1.Buttons.X == ButtonState.Pressed ||
        PRIVARIOJoypadHelper.gps2.Buttons.X == ButtonState.Pressed ||
        PRIVARIOJoypadHelper.gps3.Buttons.X == ButtonState.Pressed ||
        PRIVARIOJoypadHelper.gps4.Buttons.X == ButtonState.Pressed;

      bool IsSet = PRIVARIOJoypadHelper.gps1.Buttons.Y == ButtonState.Pressed ||
        PRIVARIOJoypadHelper.gps2.Buttons.Y == ButtonState.Pressed ||
        PRIVARIOJoypadHelper.gps3.Buttons.Y == ButtonState.Pressed ||
        PRIVARIOJoypadHelper.gps4.Buttons.Y == ButtonState.Pressed;
      // Any A, B or Y press, either now or in the previous frame, blocks the purchase, as does
      // having no X press at all. For example, if pad 2 pressed B last frame and X this frame,
      // IsOn_Old is true and nothing happens.
      if (IsOff_Old || IsOn_Old || IsSet_Old || IsOff || IsOn || IsSet || !IsCon)
      {
        return;
      }
      // When several pads hold X, the highest-numbered one wins, because later checks overwrite
      // earlier ones. For example, X held on pads 1 and 3 gives PlayerIndex.Three.
      PlayerIndex joypad_i = PlayerIndex.One;
      if (PRIVARIOJoypadHelper.gps1.Buttons.X == ButtonState.Pressed)
      {
        joypad_i = PlayerIndex.One;
      }
      if (PRIVARIOJoypadHelper.gps2.Buttons.X == ButtonState.Pressed)
      {
        joypad_i = PlayerIndex.Two;
      }
      if (PRIVARIOJoypadHelper.gps3.Buttons.X == ButtonState.Pressed)
      {
        joypad_i = PlayerIndex.Three;
      }
      if (PRIVARIOJoypadHelper.gps4.Buttons.X == ButtonState.Pressed)
      {
        joypad_i = PlayerIndex.Four;
      }
      PRIVARIOGuideHelpers.TryToBuy(joypad_i);
    }

    /// <summary>
    /// Returns the signed value of the argument with the largest magnitude. A tie between j1 and j2
    /// goes to j2, while j3 and j4 must be strictly larger to win. For example, (0.2, -0.7, 0.5, 0)
    /// returns -0.7 with its sign kept.
    /// </summary>
    private static float GetJoypadInputSelector(float j1, float j2, float j3, float j4)
    {
      float j1_a = Math.Abs(j1);
      float j2_a = Math.Abs(j2);
      float j3_a = Math.Abs(j3);
      float j4_a = Math.Abs(j4);
      float joypadInput_away = 0f;
      float mag_big = 0f;
      int mag_which = 0;
      if (j1_a > j2_a)
      {
        mag_big = j1_a;
        mag_which = 1;
      }
      else
      {
        mag_big = j2_a;
        mag_which = 2;
      }
      if (j3_a > mag_big)
      {
        mag_big = j3_a;
        mag_which = 3;
      }
      if (j4_a > mag_big)
      {
        mag_big = j4_a;
        mag_which = 4;
      }
      // A largest magnitude of 0.0001 or below counts as no input and yields exactly 0, so
      // (0.00005, 0, 0, 0) returns 0 rather than 0.00005.
      if (mag_big <= 0.0001f)
      {
        mag_which = 0;
      }
      if (mag_which == 1)
      {
        joypadInput_away = j1;
      }
      else if (mag_which == 2)
      {
        joypadInput_away = j2;
      }
      else if (mag_which == 3)
      {
        joypadInput_away = j3;
      }
      else if (mag_which == 4)
      {
        joypadInput_away = j4;
      }
      else
      {
        joypadInput_away = 0f;
      }
      return joypadInput_away;
    }
  }
}
