using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using ACTKoolData.Material;

namespace ACPlayer
{
	/// <summary>
	/// JWTFixのクラスです。
	/// </summary>
	public static class JWTFix
	{
		/// <summary>
		/// 購入画面にいるかどうかを取得または設定します。
		/// </summary>
		public static bool IsOnPurchaseScreen = false;

		/// <summary>
		/// 前回のゲームパッドの状態１を取得または設定します。
		/// </summary>
		public static GamePadState gps1_Old;

		/// <summary>
		/// 前回のゲームパッドの状態２を取得または設定します。
		/// </summary>
		public static GamePadState gps2_Old;

		/// <summary>
		/// 前回のゲームパッドの状態３を取得または設定します。
		/// </summary>
		public static GamePadState gps3_Old;

		/// <summary>
		/// 前回のゲームパッドの状態４を取得または設定します。
		/// </summary>
		public static GamePadState gps4_Old;

		/// <summary>
		/// ゲームパッドの状態１を取得または設定します。
		/// </summary>
		public static GamePadState gps1;

		/// <summary>
		/// ゲームパッドの状態２を取得または設定します。
		/// </summary>
		public static GamePadState gps2;

		/// <summary>
		/// ゲームパッドの状態３を取得または設定します。
		/// </summary>
		public static GamePadState gps3;

		/// <summary>
		/// ゲームパッドの状態４を取得または設定します。
		/// </summary>
		public static GamePadState gps4;

		/// <summary>
		/// ボリュームの値（0から100）
		/// </summary>
		private const int VolumeSetting_0_to_100 = 100;

		/// <summary>
		/// ボリュームを調整します。
		/// </summary>
		/// <param name="aEngine"></param>
		public static void AdjustVolume(AudioEngine aEngine)
		{
			int vol = VolumeSetting_0_to_100;

			// Values below 0 become 0. At 100 or above the categories are left as they are, so
			// with the constant at 100 nothing below runs.
			if (vol < 0) vol = 0;
			else if (vol >= 100) return;

			if (aEngine == null) return;

			// Maps 0 to 100 onto 0.0 to 1.0; for example, 50 gives 0.5f.
			float volFloat = ((float)vol) / 100f;

			// Any exception from a lookup or SetVolume is ignored. If a lookup throws, neither
			// volume changes.
			try
			{
				AudioCategory aCategoryMusic = aEngine.GetCategory("Music");
				AudioCategory aCategoryDefault = aEngine.GetCategory("Default");
				aCategoryMusic.SetVolume(volFloat);
				aCategoryDefault.SetVolume(volFloat);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// 拡張スイッチによる設定を行います。
		/// </summary>
		/// <param name="acPlayerEngine">ACPlayerエンジンです。</param>
		public static void CheckSomeSwitches(ACPlayerEngine acPlayerEngine)
		{
			// Any null link, or a missing switch, leaves IsOnPurchaseScreen at its previous value.
			if (acPlayerEngine == null) return;

			ACTKoolData.ProjectData pData = acPlayerEngine.ProjectData;
			if (pData == null) return;

			MaterialData dd = pData.MaterialData;
			if (dd == null) return;

			SwitchItem switchItem;

			switchItem = pData.MaterialData.GetSwitchItem("JWTIsOnBuyScreen");

			if (switchItem != null)
			{
				IsOnPurchaseScreen = switchItem.On;
			}
		}

		/// <summary>
		/// 所有権がない時のメッセージを表示します。
		/// </summary>
		/// <param name="playerIndex">プレイヤー番号です。</param>
		public static void ShowMessageBox_NotAuthorisedToBuy(PlayerIndex playerIndex)
		{
			ShowMessageBox(playerIndex, "Cannot Purchase", "You do not have the necessary authorization to buy this game");
		}

		/// <summary>
		/// メッセージボックスを表示します。
		/// </summary>
		/// <param name="playerIndex">プレイヤー番号です。</param>
		/// <param name="title">タイトルです。</param>
		/// <param name="text">テキストです。</param>
		public static void ShowMessageBox(PlayerIndex playerIndex, string title, string text)
		{
			if (CanRequestGuideScreenNow() == false) return;

			// Shown without a player index. The result is dropped, so the box is not awaited here.
			IAsyncResult result = Guide.BeginShowMessageBox(title, text, new string[] { "OK" }, 0, MessageBoxIcon.Warning, null, null);
		}

		/// <summary>
		/// ガイドを表示できるかどうかを取得します。
		/// </summary>
		/// <returns></returns>
		public static bool CanRequestGuideScreenNow()
		{
			return !(GuideIsVisible());
		}

		/// <summary>
		/// ガイドが表示されているかどうかを取得します。
		/// </summary>
		/// <returns></returns>
		public static bool GuideIsVisible()
		{
			return Guide.IsVisible;
		}

		/// <summary>
		/// 試用版モードかどうかを取得します。
		/// </summary>
		/// <returns></returns>
		public static bool IsInTrialMode()
		{
			return Guide.IsTrialMode;
		}

		//This is how we check if he wants to buy the game
		/// <summary>
		/// 購入を試行します。
		/// </summary>
		/// <param name="joypad_i">コントローラー番号です。</param>
		public static void TryToBuy(PlayerIndex joypad_i)
		{
			BuyNow(joypad_i);
		}

		/// <summary>
		/// 購入を行います。
		/// </summary>
		/// <param name="player_index">プレイヤー番号です。</param>
		private static void BuyNow(PlayerIndex player_index)
		{
			bool show_error = false;

			// Outside trial mode a purchase request does nothing.
			if (Guide.IsTrialMode == true)
			{
				if (Guide.IsVisible) return;

				// Null when no gamer is signed in on that controller; this is reported as not
				// authorised.
				SignedInGamer signedInGamer = Gamer.SignedInGamers[player_index];

				if (signedInGamer != null)
				{
					bool bA = signedInGamer.Privileges.AllowPurchaseContent;
					bool bB = signedInGamer.IsSignedInToLive;

					// The Marketplace opens only when the gamer may buy content and is signed in
					// to Live. Otherwise the warning box is shown.
					if (bA == true && bB != false)
					{
						if (Guide.IsVisible == false)
						{
							Guide.ShowMarketplace(player_index);
							return;
						}
					}
					else
					{
						show_error = true;
					}
				}
				else
				{
					show_error = true;
				}

				if (show_error == true)
				{
					if (Guide.IsVisible == false)
					{
						ShowMessageBox_NotAuthorisedToBuy(player_index);
					}
				}
			}
		}

		/// <summary>
		/// 全プレイヤー番号の入力を取得し、購入チェックを行います。
		/// </summary>
		public static void GetJoypadInputForAll_And_CheckForBuy()
		{
			// Current states are read first and copied to the _Old fields only after CheckForBuy.
			// Called once per frame, the check compares this frame with the previous one.
			gps1 = GamePad.GetState(PlayerIndex.One);
			gps2 = GamePad.GetState(PlayerIndex.Two);
			gps3 = GamePad.GetState(PlayerIndex.Three);
			gps4 = GamePad.GetState(PlayerIndex.Four);

			CheckForBuy();

			gps1_Old = gps1;
			gps2_Old = gps2;
			gps3_Old = gps3;
			gps4_Old = gps4;
		}

		/// <summary>
		/// 購入チェックを行います。
		/// </summary>
		private static void CheckForBuy()
		{
			// Input is ignored unless the purchase-screen switch has set IsOnPurchaseScreen.
			if (JWTFix.IsOnPurchaseScreen == false) return;

			bool b1 = true;
			bool b2 = true;
			bool b3 = true;
			bool b4 = true;
			bool b5 = true;
			bool b6 = true;
			bool b7 = true;

			// Bail if they were already pressing A
			if (gps1.Buttons.A == ButtonState.Pressed || gps2.Buttons.A == ButtonState.Pressed || gps3.Buttons.A == ButtonState.Pressed || gps4.Buttons.A == ButtonState.Pressed)
			{
				b1 = true;
			}
			else
			{
				b1 = false;
			}

			// Bail if they were already pressing B
			if (gps1.Buttons.B == ButtonState.Pressed || gps2.Buttons.B == ButtonState.Pressed || gps3.Buttons.B == ButtonState.Pressed || gps4.Buttons.B == ButtonState.Pressed)
			{
				b2 = true;
			}
			else
			{
				b2 = false;
			}

			// Bail if they were already pressing X
			if (gps1.Buttons.X == ButtonState.Pressed || gps2.Buttons.X == ButtonState.Pressed || gps3.Buttons.X == ButtonState.Pressed || gps4.Buttons.X == ButtonState.Pressed)
			{
				b3 = true;
			}
			else
			{
				b3 = false;
			}

			// Bail if they were already pressing Y
			if (gps1.Buttons.Y == ButtonState.Pressed || gps2.Buttons.Y == ButtonState.Pressed || gps3.Buttons.Y == ButtonState.Pressed || gps4.Buttons.Y == ButtonState.Pressed)
			{
				b4 = true;
			}
			else
			{
				b4 = false;
			}

			// b5 to b7 hold the previous frame's A, B and Y, on any of the four pads.
			if (gps1_Old.Buttons.A == ButtonState.Pressed || gps2_Old.Buttons.A == ButtonState.Pressed || gps3_Old.Buttons.A == ButtonState.Pressed || gps4_Old.Buttons.A == ButtonState.Pressed)
			{
				b5 = true;
			}
			else
			{
				b5 = false;
			}

			if (gps1_Old.Buttons.B == ButtonState.Pressed || gps2_Old.Buttons.B == ButtonState.Pressed || gps3_Old.Buttons.B == ButtonState.Pressed || gps4_Old.Buttons.B == ButtonState.Pressed)
			{
				b6 = true;
			}
			else
			{
				b6 = false;
			}

			if (gps1_Old.Buttons.Y == ButtonState.Pressed || gps2_Old.Buttons.Y == ButtonState.Pressed || gps3_Old.Buttons.Y == ButtonState.Pressed || gps4_Old.Buttons.Y == ButtonState.Pressed)
			{
				b7 = true;
			}
			else
			{
				b7 = false;
			}

			// A purchase starts only when X is down now and A, B and Y are up on every pad, both
			// now and in the previous frame.
			if (b1 || b2 || b4 || b5 || b6 || b7)
			{
				return;
			}

			// Only buy if X has been pressed now
			if (b3 == false) return;

			// Find out which player it was that did it
			PlayerIndex pi = PlayerIndex.One;
			// Later pads override earlier ones. If pads One and Three both hold X, Three is used.
			if (gps1.Buttons.X == ButtonState.Pressed) pi = PlayerIndex.One;
			if (gps2.Buttons.X == ButtonState.Pressed) pi = PlayerIndex.Two;
			if (gps3.Buttons.X == ButtonState.Pressed) pi = PlayerIndex.Three;
			if (gps4.Buttons.X == ButtonState.Pressed) pi = PlayerIndex.Four;

			// Then buy the game, possibly showing guide
			TryToBuy(pi);
		}
	}
}
