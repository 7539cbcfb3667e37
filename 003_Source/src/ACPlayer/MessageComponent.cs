using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using ACTKoolData.Material;

namespace ACPlayer
{
	/// <summary>
	/// MessageComponentのクラスです。
	/// </summary>
	public class MessageComponent : GuideComponent
	{
		/// <summary>
		/// ボタンの型です。
		/// </summary>
		public enum ButtonType
		{
			/// <summary>
			/// OK。
			/// </summary>
			OK,

			/// <summary>
			/// OKとキャンセル。
			/// </summary>
			OKCancel,
		}

		/// <summary>
		/// 結果ボタンの型です。
		/// </summary>
		public enum ResultButtonType
		{
			/// <summary>
			/// OK。
			/// </summary>
			OK,

			/// <summary>
			/// キャンセル。
			/// </summary>
			Cancel,
		}

		/// <summary>
		/// OKボタンを取得します。
		/// </summary>
		private static string[] OKButtons = new string[] { "OK" };

		/// <summary>
		/// OKキャンセルボタンを取得します。
		/// </summary>
		private static string[] OKCancelButtons = new string[] { "OK", "Cancel" };

		/// <summary>
		/// ボタンの型です。
		/// </summary>
		private ButtonType buttonType;

		/// <summary>
		/// タイトルを取得します。
		/// </summary>
		private string title;

		/// <summary>
		/// テキストを取得します。
		/// </summary>
		private string text;

		/// <summary>
		/// 結果のボタンを取得します。
		/// </summary>
		public ResultButtonType ResultButton { get; private set; }

		/// <summary>
		/// インスタンスを初期化します。
		/// </summary>
		/// <param name="game">GameのＶ／Ｃです。</param>
		public MessageComponent(Game game) : base(game) { }

		/// <summary>
		/// 初期化します。
		/// </summary>
		public override void Initialize()
		{
			// 基本クラスを初期化します。
			base.Initialize();
		}

		/// <summary>
		/// メッセージボックスを表示します。
		/// </summary>
		/// <param name="playerIndex">プレイヤー番号です。</param>
		/// <param name="titleTextItem">タイトルの文字列アイテムです。</param>
		/// <param name="textTextItem">テキストの文字列アイテムです。</param>
		/// <param name="buttonType">ボタンの型です。</param>
		public void ShowMessageBox(PlayerIndex playerIndex, TextItem titleTextItem, TextItem textTextItem, ButtonType buttonType)
		{
			// Null items leave the component idle. A null title becomes empty, but null or empty
			// text drops the request.
			if (titleTextItem == null)
				return;
			if (textTextItem == null)
				return;

			// タイトルを取得します。
			title = titleTextItem.Text;
			if (title == null)
				title = string.Empty;

			// テキストを取得します。
			text = textTextItem.Text;
			if (text == null || text == string.Empty)
				return;

			// ボタンの型を設定します。
			this.buttonType = buttonType;

			// オープンします。
			Open(playerIndex);
		}

		/// <summary>
		/// ガイドを開始します。
		/// </summary>
		protected override void Begin()
		{
			string[] buttons;
			// Array order must match ResultButtonType: index 0 is OK and index 1 is Cancel. Focus
			// starts on index 0.
			switch (buttonType)
			{
				case ButtonType.OK:
					// OKを選択します。
					buttons = OKButtons;
					break;
				case ButtonType.OKCancel:
					// OKとキャンセルを選択します。
					buttons = OKCancelButtons;
					break;
				// Returning leaves AsyncResult null, so the base stays in Begin and calls this
				// again every frame.
				default:
					// ここには来ない。
					return;
			}

			// ガイドを開始します。
			AsyncResult = Guide.BeginShowMessageBox(PlayerIndex, title, text, buttons, 0, MessageBoxIcon.Warning, null, null);
		}

		/// <summary>
		/// ガイドを表示します。
		/// </summary>
		protected override void Show()
		{
			// EndShowMessageBox gives a null index when the box is dismissed without a choice.
			// Reading Value then throws, and that case is mapped to Cancel, as is any other
			// failure.
			try
			{
				// ガイドを表示して選択されたボタンを設定します。
				ResultButton = (ResultButtonType)Guide.EndShowMessageBox(AsyncResult).Value;
			}
			catch (Exception)
			{
				// キャンセルを設定します。
				ResultButton = ResultButtonType.Cancel;
			}
		}
	}
}
