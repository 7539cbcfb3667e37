using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace ACPlayer
{
	/// <summary>
	/// GuideComponentのクラスです。
	/// </summary>
	public abstract class GuideComponent : GameComponent
	{
		/// <summary>
		/// 状態の型です。
		/// </summary>
		protected enum StatusType
		{
			/// <summary>
			/// 待機。
			/// </summary>
			Wait,

			/// <summary>
			/// 開始。
			/// </summary>
			Begin,

			/// <summary>
			/// 表示。
			/// </summary>
			Show,

			/// <summary>
			/// 終了。
			/// </summary>
			End,
		}

		/// <summary>
		/// プレイヤー番号を取得します。
		/// </summary>
		public PlayerIndex PlayerIndex { get; private set; }

		/// <summary>
		/// 状態を取得または設定します。
		/// </summary>
		protected StatusType Status { get; set; }

		/// <summary>
		/// 結果を取得または設定します。
		/// </summary>
		protected IAsyncResult AsyncResult { get; set; }

		/// <summary>
		/// 表示されているかを取得します。
		/// </summary>
		public bool IsVisible { get { return Status != StatusType.Wait; } }

		/// <summary>
		/// インスタンスを初期化します。
		/// </summary>
		/// <param name="game">GameのＶ／Ｃです。</param>
		public GuideComponent(Game game) : base(game) { }

		/// <summary>
		/// 初期化します。
		/// </summary>
		public override void Initialize()
		{
			// 基本クラスを初期化します。
			base.Initialize();
		}

		/// <summary>
		/// 更新します。
		/// </summary>
		/// <param name="gameTime">ゲーム時間です。</param>
		public override void Update(GameTime gameTime)
		{
			// Each state advances at most one step per Update call, so a request needs at least
			// three calls to get from Begin back to Wait.
			switch (Status)
			{
				case StatusType.Begin:
					// Stays in Begin and retries on the next frame while the Guide is visible or
					// Begin left AsyncResult null.
					if (BeginGuide())
						Status = StatusType.Show;
					break;
				case StatusType.Show:
					// Moves to End only if Show left Status at Show; an Open called from Show
					// keeps the new Begin request.
					if (ShowGuide())
						Status = StatusType.End;
					break;
				case StatusType.End:
					// End lasts one frame, and IsVisible stays true through it.
					Status = StatusType.Wait;
					break;
			}

			// 基本クラスを更新します。
			base.Update(gameTime);
		}

		/// <summary>
		/// 表示します。
		/// </summary>
		/// <param name="playerIndex">プレイヤー番号です。</param>
		protected void Open(PlayerIndex playerIndex)
		{
			// Set before Status so that Begin uses this request's player.
			PlayerIndex = playerIndex;
			Status = StatusType.Begin;
		}

		/// <summary>
		/// ガイドを開始します。
		/// </summary>
		/// <returns></returns>
		private bool BeginGuide()
		{
			// ガイドが表示されていれば
			if (Guide.IsVisible)
				return false;

			// 開始を処理します。
			Begin();

			// 開始されたか
			return AsyncResult != null;
		}

		/// <summary>
		/// ガイドを表示します。
		/// </summary>
		/// <returns></returns>
		private bool ShowGuide()
		{
			// 処理されていなければ
			if (AsyncResult == null || !AsyncResult.IsCompleted)
				return false;

			// ガイドを表示します。
			Show();

			// 結果を初期化します。
			AsyncResult = null;

			// 表示されたか
			return Status == StatusType.Show;
		}

		/// <summary>
		/// ガイドを開始します。
		/// </summary>
		protected abstract void Begin();

		/// <summary>
		/// ガイドを表示します。
		/// </summary>
		protected abstract void Show();
	}
}
