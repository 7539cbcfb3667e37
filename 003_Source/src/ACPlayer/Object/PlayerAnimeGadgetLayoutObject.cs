/*
 * Runs the player-controlled animation gadget. Its status values live in project memory items,
 * which InitializeStatusParam binds, so HP, attack, defence, speed, coins and lives are read and
 * written through ProjectData. Each frame UpdateGadget applies the HP change queued on the engine,
 * clamps it, reads the controller and then moves. AdjustLocation keeps the player inside the map
 * and camera and queues a lethal HP loss when the player leaves the map. HitGadget,
 * UpdateObjectCollision, AdjustLocation and CalcGravity share RideAnimeGadgetLayoutObject and
 * rideDiffY so the player can stand on a moving gadget in horizontal mode. AddItem, UseItem and
 * CreateItemLinkGadget spend coins, apply item effects and attach linked child gadgets.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Design;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using ACTKoolData;
using ACTKoolData.Material;
using ACTKoolData.PlugIn;
using ACTKoolData.Menu;
using ACTKoolData.Animation;

namespace ACPlayer.Object
{
    /// <summary>
	/// プレイヤー用ゲームシーンに配置されたアニメーションゲージオブジェクト
	/// </summary>
	public class PlayerAnimeGadgetLayoutObject : AnimeGadgetLayoutObject
	{
		#region フィールド

		/// <summary>
		/// 移動速度メモリ
		/// </summary>
		private MemoryItem speedMemoryItem;

		/// <summary>
		/// 最大移動速度メモリ
		/// </summary>
		private MemoryItem maxSpeedMemoryItem;

		/// <summary>
		/// 体力メモリ
		/// </summary>
		private MemoryItem hitPointMemoryItem;

		/// <summary>
		/// 最大体力メモリ
		/// </summary>
		private MemoryItem maxHitPointMemoryItem;

		/// <summary>
		/// 攻撃値メモリ
		/// </summary>
		private MemoryItem attackMemoryItem;

		/// <summary>
		/// 最大攻撃値メモリ
		/// </summary>
		private MemoryItem maxAttackMemoryItem;

		/// <summary>
		/// 防御値メモリ
		/// </summary>
		private MemoryItem damageMemoryItem;

		/// <summary>
		/// 最大防御値メモリ
		/// </summary>
		private MemoryItem maxDamageMemoryItem;

		/// <summary>
		/// コインメモリ
		/// </summary>
		private MemoryItem coinMemoryItem;

		/// <summary>
		/// 最大コインメモリ
		/// </summary>
		private MemoryItem maxCoinMemoryItem;

		/// <summary>
		/// 残機メモリ
		/// </summary>
		private MemoryItem countMemoryItem;

		/// <summary>
		/// 最大残機メモリ
		/// </summary>
		private MemoryItem maxCountMemoryItem;

		/// <summary>
		/// 残像機能メモリ
		/// </summary>
		private MemoryItem afterImageCntMemoryItem;

		/// <summary>
		/// 射撃メモリ
		/// </summary>
		private MemoryItem shootMemoryItem;

		/// <summary>
		/// 足場からの相対Y座標
		/// </summary>
		private float rideDiffY;

		/// <summary>
		/// オプション機能
		/// </summary>
		private bool option;

		#endregion

		#region プロパティ

		/// <summary>
		/// The gadget the player stands on. HitGadget sets it on landing from above, and it is
		/// cleared when collision fails, on upward movement, or when that gadget dies, is released
		/// or stops being steppable.
		/// </summary>
		public AnimeGadgetLayoutObject RideAnimeGadgetLayoutObject
		{
			get;
			private set;
		}

		#endregion


		#region AnimeGadgetLayoutObjectプロパティのオーバーライド
	
		/// <summary>
		/// タイル接触判定を使用するか
		/// </summary>
		protected override bool UseTouchTile
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// 移動速度の割合
		/// </summary>
		protected override float MoveSpeedPercent
		{
			get
			{
				// Read straight from project memory, so InitializeStatusParam must have bound the
				// item first.
				return speedMemoryItem.Value;
			}
		}

		/// <summary>
		/// ジャンプ速度
		/// </summary>
		protected override float MoveJumpSpeed
		{
			get
			{
				return 1.0f;
			}
		}

		/// <summary>
		/// 残像数
		/// </summary>
		protected override int AfterImageCount
		{
			get
			{
				if (afterImageCntMemoryItem == null)
				{
					return 0;
				}

				// The cast truncates, so a stored 2.7 gives 2 after-images.
				return (int)afterImageCntMemoryItem.Value;
			}
		}

		/// <summary>
		/// 残像を固定で表示するか
		/// </summary>
		protected override bool IsFixedAfterImage
		{
			get
			{
				// option only turns on, in UpdatePlayerStatus, and nothing here turns it off, so
				// after-images stay fixed from then on.
				return option || base.IsFixedAfterImage;
			}
		}

		#endregion
		#region コンストラクタ

		/// <summary>
		/// プレイヤー用ゲームシーンに配置されたアニメーションゲージオブジェクトの新しいインスタンスを初期化します。
		/// </summary>
		/// <param name="srcData">元になるアニメーションゲージ配置データ</param>
		/// <param name="parentLayer">親となるレイヤー</param>
		/// <param name="familyId">ファミリーID</param>
		public PlayerAnimeGadgetLayoutObject(AnimeGadgetLayoutData srcData, CanvasLayerObject parentLayer, uint familyId)
			: base(srcData, parentLayer, familyId)
		{

		}

		#endregion

		#region メソッド
		/// <summary>
		/// ステータスパラメータを初期化する
		/// </summary>
		/// <param name="acPlayerEngine">ACプレイヤーエンジン</param>
		protected override void InitializeStatusParam(ACPlayerEngine acPlayerEngine)
		{
			ProjectData projectData = acPlayerEngine.ProjectData;

			// Every status field points at a project-wide memory item, so changes made here are
			// seen by anything else reading the same memory type.
			speedMemoryItem = projectData.GetMemoryItem(MemoryType.PlayerSpeed);
			maxSpeedMemoryItem = projectData.GetMemoryItem(MemoryType.MoveMaxSpeed);
			hitPointMemoryItem = projectData.GetMemoryItem(MemoryType.HitPoint);
			maxHitPointMemoryItem = projectData.GetMemoryItem(MemoryType.HitMaxPoint);
			attackMemoryItem = projectData.GetMemoryItem(MemoryType.Attack);
			maxAttackMemoryItem = projectData.GetMemoryItem(MemoryType.MaxAttack);
			damageMemoryItem = projectData.GetMemoryItem(MemoryType.Damage);
			maxDamageMemoryItem = projectData.GetMemoryItem(MemoryType.MaxDamage);
			coinMemoryItem = projectData.GetMemoryItem(MemoryType.Coin);
			maxCoinMemoryItem = projectData.GetMemoryItem(MemoryType.MaxCoin);
			countMemoryItem = projectData.GetMemoryItem(MemoryType.Count);
			maxCountMemoryItem = projectData.GetMemoryItem(MemoryType.MaxCount);
			afterImageCntMemoryItem = projectData.GetMemoryItem(MemoryType.AfterImageCnt);
			shootMemoryItem = projectData.GetMemoryItem(MemoryType.Shoot);
		}

		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="acPlayerEngine">ACプレイヤーエンジン</param>
		public override void Initialize(ACPlayerEngine acPlayerEngine)
		{
			base.Initialize(acPlayerEngine);

			// Set after base.Initialize so these values win over anything the base assigns.
			PlayerGroup = Active = true;
		}

		/// <summary>
		/// アニメーションゲージを更新する
		/// </summary>
		/// <param name="acPlayerEngine">ACプレイヤーエンジン</param>
		/// <param name="elapsedGameTime">前回の更新時からの時間</param>
		protected override void UpdateGadget(ACPlayerEngine acPlayerEngine, TimeSpan elapsedGameTime)
		{
			// カメラがマップの外側をうつさないように移動した分、アニメーションも移動させる
			// ただし、スクロールすると画面が乱れるので、エディタで切り替えが必要
			if (acPlayerEngine.CurrentPlugInData.PlugInType == PlugInType.Roll)
			{
				// In Roll mode the player and each after-image history point shift by the camera's
				// movement; moving (3,0) adds (3,0). CameraIgnore skips the player's shift but not
				// the history's.
				Vector2 vector = ParentLayer.ParentCanvas.CameraGadgetLayoutObject.MoveLocation;
				if (!SrcData.AnimeGadgetData.CreateParam.CameraIgnore)
				{
					Location += vector;
				}
				if (HistoryDatas != null)
				{
					foreach (AfterImageHistoryData historyData in HistoryDatas)
					{
						historyData.Location += vector;
					}
				}
			}

			// 体力の増減
			if (acPlayerEngine.AddPlayerHp != 0.0f)
			{
				// 体力の増減(パーセント)
				// minHp～maxHpの範囲に修正
				float hp = GetStatusParam(StatusParamType.HitPoint);
				// HP is clamped to 0..max. Starting from 10 with -15 gives 0 and sets ZeroHP; with
				// max 20, +15 gives 20. The accumulator is then reset so a queued change applies
				// only once, even when several sources added to it.
				float newHp = hp + acPlayerEngine.AddPlayerHp;
				float maxHp = maxHitPointMemoryItem.Value;
				if (newHp <= 0)
				{
					newHp = 0;
					ZeroHP = true;
				}
				else if (newHp > maxHp)
				{
					newHp = maxHp;
				}

				hitPointMemoryItem.Value = newHp;

				acPlayerEngine.AddPlayerHp = 0;
			}

			// アクションプログラムの条件判定を更新する
			UpdateActionProgramBranchCondition(acPlayerEngine);

			// 通常攻撃を行う
			UpdateAttack(acPlayerEngine, elapsedGameTime);

			// A FixedDir action keeps its direction, and input is ignored here.
			if (!ActionProgramData.FixedDir)
			{
				// 移動方向
				DirType moveDir = MoveDir;

				// 横スクロール
				bool freeMove = false;
				// In horizontal mode, holding left or right alone forces free movement; in other
				// modes only a Freeway action does.
				if (acPlayerEngine.CurrentPlugInData.PlugInType == PlugInType.Horizontal)
				{
					moveDir = GetMoveDir(acPlayerEngine);
					switch (moveDir)
					{
						case DirType.Left:
						case DirType.Right:
							freeMove = true;
							break;
					}
				}

				// フリー移動を使用する場合はここで移動する
				if (freeMove || ActionProgramData.Freeway)
				{
					moveDir = GetMoveDir(acPlayerEngine);
					if (moveDir == DirType.None)
					{
						MoveVec = Vector2.Zero;
					}
					else
					{
						// 配置向き
						FaceDirType putDir = FaceDir;
						if (moveDir == MoveDir)
						{
							// The placement direction is recomputed only while the move direction
							// is unchanged.
							putDir = GetPutDir(acPlayerEngine, moveDir, putDir);
						}

						// アニメーションが移動方向に依存してないならチェックしない
						if (freeMove || moveDir != MoveDir || putDir != FaceDir || MoveVec == Vector2.Zero)
						{
							// 片方のキーをはなした場合のケアが必要
							FaceDirType faceDir = MoveDirToFaceDir(moveDir);
							// A facing derived from the new move direction replaces the placement
							// direction when it differs from the current facing.
							if (faceDir != FaceDirType.None && faceDir != FaceDir)
							{
								putDir = faceDir;
							}

							// SetNewDir runs only when the direction or facing changed or the
							// player was standing still; in horizontal mode it runs on every left
							// or right press.
							SetNewDir(acPlayerEngine, moveDir, putDir, false);
						}
					}
				}
			}

			// 移動の更新
			UpdateMove(acPlayerEngine, elapsedGameTime);
		}

		/// <summary>
		/// 物体との衝突判定
		/// </summary>
		/// <param name="acPlayerEngine">ACプレイヤーエンジン</param>
		/// <param name="animeInfoData">アニメーションパターンデータ</param>
		/// <param name="frameData">フレームデータ</param>
		/// <returns>衝突判定がOKなら<c>true</c></returns>
		protected override bool UpdateObjectCollision(ACPlayerEngine acPlayerEngine, AnimeInfoData animeInfoData, FrameData frameData)
		{
			// A successful base collision keeps the ride link. Otherwise the player is no longer
			// on a platform, so the link is cleared.
			if (base.UpdateObjectCollision(acPlayerEngine, animeInfoData, frameData))
			{
				return true;
			}

			// 足場から離れているかを調べる
			RideAnimeGadgetLayoutObject = null;

			return false;
		}

		/// <summary>
		/// 座標をマップやカメラの範囲内に補正する
		/// </summary>
		/// <param name="acPlayerEngine">ACプレイヤーエンジン</param>
		public override void AdjustLocation(ACPlayerEngine acPlayerEngine)
		{
			base.AdjustLocation(acPlayerEngine);

			if (HistoryDatas != null && SrcData.AnimeGadgetData.CreateParam.CameraIgnore)
			{
				// For CameraIgnore objects the after-image history still follows the camera, so
				// the ghosts stay aligned with the player.
				Vector2 vector = ParentLayer.ParentCanvas.CameraGadgetLayoutObject.MoveLocation;
				foreach (AfterImageHistoryData historyData in HistoryDatas)
				{
					historyData.Location += vector;
				}
			}

			bool horizontal = acPlayerEngine.CurrentPlugInData.PlugInType == PlugInType.Horizontal;

			// マップの範囲内の座標に補正
			CanvasData canvasData = acPlayerEngine.CurrentPlugInCanvas.SrcData;
			// X and Y are the origin and Z and W the width and height, as the death test uses X+Z
			// and Y+W. A 480-high canvas gives W = 481.
			Vector4 mapRect = new Vector4(0, 0, canvasData.Width + 1, canvasData.Height + 1);

			// アニメーションの描画開始座標にアニメーションのオフセットを足す
			Viewport viewport = acPlayerEngine.Viewport;
			int viewY = viewport.Height;
			if (horizontal)
			{
				// Horizontal mode allows one viewport height above and below the map: with
				// viewport 720, Y becomes -720 and W becomes 481 + 1440 = 1921.
				mapRect.Y -= viewY;
				mapRect.W += (viewY * 2);
			}

			// レイアウトの座標
			Vector2 baseLocation = Location;

			// アニメーション開始座標からアニメーションのサイズ外がマップの範囲内に入るように補正する
			AdjustLocation(ref baseLocation, mapRect);
			Location = baseLocation;

			if (horizontal)
			{
				// Removing one viewport height moves the lower edge back to the map bottom (-720 +
				// 1201 = 481), so falling below the map counts as leaving it while jumping above
				// it does not.
				mapRect.W -= viewY;
			}

			// 現在のフレーム位置
			AnimeInfoData animeInfoData = AnimeInfoData;
			// The offset makes the death test use the drawn pattern. Death needs the whole pattern
			// to be outside: its right edge left of the map, its bottom above it, or its left or
			// top past the far edge.
			baseLocation += animeInfoData.DrawBaseOffset;

			// 死亡判定
			if (baseLocation.X + animeInfoData.PatternWidth < mapRect.X ||
				baseLocation.Y + animeInfoData.PatternHeight < mapRect.Y ||
				mapRect.X + mapRect.Z <= baseLocation.X ||
				mapRect.Y + mapRect.W <= baseLocation.Y)
			{
				// 死亡
				if (hitPointMemoryItem.Value > 0)
				{
					// 画面外は即死
					acPlayerEngine.AddPlayerHp -= hitPointMemoryItem.Value;
				}
			}
			switch (acPlayerEngine.CurrentPlugInData.PlugInType)
			{
				case ACTKoolData.PlugInType.Horizontal:
					// マリオ方式
					if (RideAnimeGadgetLayoutObject == null)
					{
					}
					else if (RideAnimeGadgetLayoutObject.ZeroHP ||
						RideAnimeGadgetLayoutObject.Death ||
						RideAnimeGadgetLayoutObject.Release ||
						!RideAnimeGadgetLayoutObject.Step)
					{
						// A dead, zero-HP, released or no-longer-steppable platform no longer
						// carries the player.
						RideAnimeGadgetLayoutObject = null;
					}
					else
					{
						// X follows the platform's movement this frame, and Y is pinned to the
						// platform's Y plus the offset captured on landing.
						Location = new Vector2(Location.X + RideAnimeGadgetLayoutObject.MoveLocation.X, RideAnimeGadgetLayoutObject.Location.Y + rideDiffY);
					}
					break;
			}

			CameraGadgetLayoutObject cameraGadgetLayoutObject = acPlayerEngine.CurrentPlugInCanvas.CameraGadgetLayoutObject;
			// When the camera watches this object the camera follows the player, so the player is
			// not clamped to the visible area. Otherwise the player is kept inside it, extended
			// one viewport up and down in horizontal mode.
			if (cameraGadgetLayoutObject != null && cameraGadgetLayoutObject.WatchGadgetLayoutObject != this)
			{
				// 今現在カメラがうつしている画面の座標にする
				Vector2 cameraLocation = cameraGadgetLayoutObject.Location;
				mapRect.X = cameraLocation.X;
				mapRect.Y = cameraLocation.Y;
				mapRect.Z = viewport.Width;
				mapRect.W = viewY;
				if (horizontal)
				{
					mapRect.Y -= viewY;
					mapRect.W += (viewY * 2);
				}

				baseLocation = Location;
				AdjustLocation(ref baseLocation, mapRect);
				Location = baseLocation;
			}
		}

		/// <summary>
		/// プレイヤーステータスを更新する
		/// </summary>
		/// <param name="acPlayerEngine">ACプレイヤーエンジン</param>
		/// <param name="elapsedGameTime">前回の更新時からの時間</param>
		public void UpdatePlayerStatus(ACPlayerEngine acPlayerEngine, TimeSpan elapsedGameTime)
		{
			// コマンドボタンでオプションを使用
			if (!option)
			{
				// The switch is only checked until option is on, and option is never reset here.
				if (acPlayerEngine.ProjectData.IsSwitchOn(SwitchType.UseOption))
				{
					option = true;
				}
			}

			MemoryItem followItem = acPlayerEngine.ProjectData.GetMemoryItem(MemoryType.FollowTime);
			// Counts the follow timer down. 0.01 with a 0.016 s frame gives -0.006, which clears
			// NoDamage and stops this block, because the stored value is no longer positive.
			if (followItem.Value > 0)
			{
				float time = followItem.Value;
				time -= (float)elapsedGameTime.TotalSeconds;
				NoDamage = time > 0;
				followItem.Value = time;
			}

			// 攻撃値・防御値・攻撃速度の増減
			if (acPlayerEngine.AddPlayerAttack != 0.0f)
			{
				// The change is passed with 0 and the matching maximum memory value. Each
				// accumulator is then zeroed so its change applies once.
				acPlayerEngine.ProjectData.AddMemory(attackMemoryItem, acPlayerEngine.AddPlayerAttack, 0, maxAttackMemoryItem.Value);

				acPlayerEngine.AddPlayerAttack = 0;
			}
			if (acPlayerEngine.AddPlayerDamage != 0.0f)
			{
				acPlayerEngine.ProjectData.AddMemory(damageMemoryItem, acPlayerEngine.AddPlayerDamage, 0, maxDamageMemoryItem.Value);

				acPlayerEngine.AddPlayerDamage = 0;
			}
			if (acPlayerEngine.AddPlayerSpeed != 0.0f)
			{
				acPlayerEngine.ProjectData.AddMemory(speedMemoryItem, acPlayerEngine.AddPlayerSpeed, 0, maxSpeedMemoryItem.Value);

				acPlayerEngine.AddPlayerSpeed = 0;
			}
		}

		/// <summary>
		/// アイテムを使う
		/// </summary>
		/// <param name="acPlayerEngine">ACプレイヤーエンジン</param>
		/// <param name="itemData">アイテムデータ</param>
		/// <returns>アイテムを使用できれば<c>true</c></returns>
		public bool AddItem(ACPlayerEngine acPlayerEngine, ItemData itemData)
		{
			ItemInfoData itemInfoData = itemData.InfoData;

			int price = itemInfoData.Price;
			if (price > 0)
			{
				// 買う場合はコインの値を調べる
				int coin = (int)coinMemoryItem.Value;
				// The coin value is truncated first. With 5 coins and a price of 8, the Unable
				// sound plays, false is returned and no coins are taken.
				if (coin < price)
				{
					acPlayerEngine.PlaySE(SEType.Unable);
					return false;
				}

				coinMemoryItem.Value -= price;
			}

			// 持ち物に追加する
			if (itemInfoData.SetMemoryItem == null)
			{
				// Items with no inventory count are used at once. autoUse true skips the count
				// check in UseItem.
				UseLinkItem(acPlayerEngine, itemData, true);
			}
			else
			{
				// Otherwise GetCount is added to the inventory count, with MaxCount passed
				// alongside.
				acPlayerEngine.ProjectData.AddMemory(itemInfoData.SetMemoryItem, itemInfoData.GetCount, itemInfoData.MaxCount);
			}

			return true;
		}

		/// <summary>
		/// アイテムを使う
		/// </summary>
		/// <param name="acPlayerEngine">ACプレイヤーエンジン</param>
		/// <param name="itemData">アイテムデータ</param>
		/// <param name="autoUse">自動使用するか</param>
		/// <returns>アイテムを使用できれば<c>true</c></returns>
		public static bool UseItem(ACPlayerEngine acPlayerEngine, ItemData itemData, bool autoUse)
		{
			ItemInfoData itemInfoData = itemData.InfoData;
			// A visibility switch that is off rejects the item, whether or not it is auto-used.
			if (itemInfoData.VisibleSwitchItem != null)
			{
				// 表示条件を満たしていない場合は使用しない
				if (!itemInfoData.VisibleSwitchItem.On)
				{
					// メッセージは出さない
					return false;
				}
			}

			// A manual use takes one from the inventory count, so a count of 0 refuses the item.
			// An item without a count item is not limited here.
			if (!autoUse)
			{
				// 持ち物の数を使用した場合は1つ消費する
				MemoryItem memoryItem = itemInfoData.SetMemoryItem;
				if (memoryItem != null)
				{
					if (memoryItem.Value == 0)
					{
						// メッセージは出さない
						return false;
					}

					memoryItem.Value -= 1;
				}
			}

			// 効果音の再生
			if (itemInfoData.PlaySEItem != null)
			{
				acPlayerEngine.PlaySE(itemInfoData.PlaySEItem);
			}

			// スイッチ
			if (itemInfoData.ChangeSwitchItem != null)
			{
				itemInfoData.ChangeSwitchItem.On = itemInfoData.SwitchOn;
			}
			// メモリアイテム
			MemoryItem item = itemInfoData.ChangeMemoryItem;
			if (item != null)
			{
				// AddMemory chooses between adding and replacing: a value of 3 with MemoryValue 5
				// becomes 8 or 5.
				if (itemInfoData.AddMemory)
				{
					item.Value += itemInfoData.MemoryValue;
				}
				else
				{
					item.Value = itemInfoData.MemoryValue;
				}
			}
			foreach (ItemParamData itemParamData in itemInfoData.ItemParamDataList)
			{
				// Every parameter entry is handed to the engine in list order.
				acPlayerEngine.ChangePlayerStatus(itemParamData);
			}

			return true;
		}

		/// <summary>
		/// リンクしているアイテムを含めて使う
		/// </summary>
		/// <param name="acPlayerEngine">ACプレイヤーエンジン</param>
		/// <param name="itemData">アイテムデータ</param>
		/// <param name="autoUse">自動使用か</param>
		/// <returns>アイテムを使用できれば<c>true</c></returns>
		public bool UseLinkItem(ACPlayerEngine acPlayerEngine, ItemData itemData, bool autoUse)
		{
			ItemInfoData itemInfoData = itemData.InfoData;

			// 物を使って効果を適用する
			if (UseItem(acPlayerEngine, itemData, autoUse))
			{
				// The link gadget is attached only after the item's effects were applied.
				CreateItemLinkGadget(acPlayerEngine, itemData, true);
				
				return true;
			}

			return false;
		}

		/// <summary>
		/// アイテムリンク子アニメーションゲージオブジェクトを生成する
		/// </summary>
		/// <param name="acPlayerEngine">ACプレイヤーエンジン</param>
		/// <param name="itemData">アイテムデータ</param>
		/// <param name="show">発見状態</param>
		public void CreateItemLinkGadget(ACPlayerEngine acPlayerEngine, ItemData itemData, bool show)
		{
			ItemLinkData itemLinkData = acPlayerEngine.CurrentPlugInData.GetItemLinkData(itemData);

			// アイテムリンクデータが見つからない場合は何もしない
			if (itemLinkData == null)
			{
				// Items with no link data for the current plug-in attach nothing.
				return;
			}

			// 既存のアニメーションを取得
			AnimeGadgetLayoutObject child = ChildAnimeGadgetLayoutObjects[itemLinkData.ConnectIndex];

			// いまの子が目的のアニメーションゲージと同じ場合は戻る
			if (child != null && child.AnimeGadgetData == itemLinkData.AnimeGadgetData)
			{
				// Re-applying an item whose gadget is already attached does nothing, so the child
				// is not rebuilt.
				return;
			}

			// 切断する配置情報を調べて切断する
			int index = 0;
			// index is the position in ItemLinkData.CheckConnects, and each slot whose flag is in
			// the Disconnect mask is detached.
			foreach (Connect connect in ItemLinkData.CheckConnects)
			{
				if ((itemLinkData.Disconnect & connect) != Connect.None)
				{
					DisconnectChild(acPlayerEngine, index);
				}
				index++;
			}

			// 紐付けする配置情報か調べて生成する
			if (show)
			{
				// show true builds the linked child in ConnectIndex; false only detaches that
				// slot.
				CreateNewGadgetConnectChild(acPlayerEngine, itemLinkData.ConnectIndex, itemLinkData.AnimeGadgetData);
			}
			else
			{
				DisconnectChild(acPlayerEngine, itemLinkData.ConnectIndex);
			}
		}

		/// <summary>
		/// ステータスパラメータを取得する
		/// </summary>
		/// <param name="statusParamType">ステータスパラメータタイプ</param>
		/// <returns>指定したステータスタイプの値</returns>
		public override float GetStatusParam(StatusParamType statusParamType)
		{
			MemoryItem memoryItem;
			// Only HP, attack and defence map to memory items; any other type reads as 0 here and
			// is ignored by SetStatusParam.
			switch (statusParamType)
			{
				case StatusParamType.HitPoint:
					memoryItem = hitPointMemoryItem;
					break;
				case StatusParamType.Attack:
					memoryItem = attackMemoryItem;
					break;
				case StatusParamType.Damage:
					memoryItem = damageMemoryItem;
					break;
				default:
					return 0;
			}

			return memoryItem.Value;
		}

		/// <summary>
		/// ステータスパラメータを設定する
		/// </summary>
		/// <param name="statusParamType">ステータスパラメータタイプ</param>
		/// <param name="param">指定したステータスタイプの値</param>
		public override void SetStatusParam(StatusParamType statusParamType, float param)
		{
			MemoryItem memoryItem;
			switch (statusParamType)
			{
				case StatusParamType.HitPoint:
					memoryItem = hitPointMemoryItem;
					break;
				case StatusParamType.Attack:
					memoryItem = attackMemoryItem;
					break;
				case StatusParamType.Damage:
					memoryItem = damageMemoryItem;
					break;
				default:
					return;
			}

			memoryItem.Value = param;
		}
		
		/// <summary>
		/// 指定した行動プログラムデータをセットする
		/// </summary>
		/// <param name="acPlayerEngine">ACプレイヤーエンジン</param>
		/// <param name="actionProgramData">切り替えるアクションプログラム</param>
		/// <param name="movedir">移動向き</param>
		/// <param name="putdir">フレーム更新時のオフセットに影響する向き</param>
		/// <param name="setanm">アニメーション要求</param>
		protected override void SetActionProgramData(ACPlayerEngine acPlayerEngine, ActionProgramData actionProgramData, DirType movedir, FaceDirType putdir, bool setanm)
		{
			base.SetActionProgramData(acPlayerEngine, actionProgramData, movedir, putdir, setanm);

			if (Death)
			{
				// 必ず死亡アクションになるのは死亡のダメージを与える場合だけ
				ReleaseFamily(acPlayerEngine, Release);
				if (0 < countMemoryItem.Value)
				{
					countMemoryItem.Value -= 1.0f;
				}
				Death = false;
			}

			// アクションデータがあり、上方向へ移動しているときは足場から離す
			if (ActionProgramData != null && (MoveVec.Y < 0 || JumpVec < 0))
			{
				// Upward movement (negative Y) ends the ride so AdjustLocation stops pinning Y to
				// the platform.
				RideAnimeGadgetLayoutObject = null;
			}
		}

		/// <summary>
		/// アニメーションゲージの対が接触しているか
		/// </summary>
		/// <param name="acPlayerEngine">ACプレイヤーエンジン</param>
		/// <param name="animeGadgetLayoutObject">当たっている可能性のあるアニメーションゲージ</param>
		/// <param name="isRecover">補正するか</param>
		/// <param name="recover">補正値</param>
		/// <returns>有効な接触ならば<c>true</c></returns>
		protected override bool HitGadget(ACPlayerEngine acPlayerEngine, AnimeGadgetLayoutObject animeGadgetLayoutObject, bool isRecover, Microsoft.Xna.Framework.Vector2 recover)
		{
			base.HitGadget(acPlayerEngine, animeGadgetLayoutObject, isRecover, recover);

			// Set before any early return, so every contact marks the other gadget.
			animeGadgetLayoutObject.HitPlayer = true;

			// 補正がなければ踏んでいない判定に戻る、めり込む場合(対とオーバーラップする設定)も除く
			if (!isRecover || animeGadgetLayoutObject.AnimeGadgetData.CreateParam.Overlap)
			{
				// With no correction, or with an overlapping gadget, the position stays unchanged
				// and false is returned.
				return false;
			}

			// 横スクロールの場合
			if (acPlayerEngine.CurrentPlugInData.PlugInType == PlugInType.Horizontal && recover.Y != 0)
			{
				// A negative Y correction pushes the player up, meaning the player landed on top.
				if (recover.Y < 0)
				{
					// 対が上から乗ってきた
					animeGadgetLayoutObject.Step = true;
					animeGadgetLayoutObject.HitObject = true;
					Jump = Fall = HitObject = false;
					Floor = true;

					// 足場に触れたままにならないように接触独自の処理をする
					// 足場に乗り移った
					if (RideAnimeGadgetLayoutObject != animeGadgetLayoutObject)
					{
						// The correction is applied only when first landing on this gadget; while
						// already riding, AdjustLocation sets the position.
						Location += recover;

						// 足場に触れたままにならないようにする
						if (recover.Y < 0)
						{
							RideAnimeGadgetLayoutObject = animeGadgetLayoutObject;
							// The landing offset is kept so AdjustLocation can hold the same
							// height above a moving platform.
							rideDiffY = Location.Y - RideAnimeGadgetLayoutObject.Location.Y;
							JumpVec = 0;
						}
					}
				}
				else
				{
					// 対が下から飛んできた
					Location += recover;
					// Hitting the gadget from below pushes the player down, stops upward speed and
					// starts falling.
					Fall = true;
					JumpVec = 0;
				}
			}
			else
			{
				Location += recover;
			}
			// The defence box moves with the same correction so later hit tests this frame match
			// the new position.
			defenseBoundingBox.Move(recover);
			// True only while riding this gadget.
			return RideAnimeGadgetLayoutObject == animeGadgetLayoutObject;
		}

		/// <summary>
		/// 落下加速度を計算する
		/// </summary>
		/// <param name="acPlayerEngine">ACプレイヤーエンジン</param>
		/// <param name="totalFrames">経過フレーム数</param>
		/// <returns>重力</returns>
		protected override float CalcGravity(ACPlayerEngine acPlayerEngine, double totalFrames)
		{
			float jumpVec = base.CalcGravity(acPlayerEngine, totalFrames);

			switch (acPlayerEngine.CurrentPlugInData.PlugInType)
			{
				case ACTKoolData.PlugInType.Horizontal:
				case ACTKoolData.PlugInType.Roll:
					// Standing on a platform and not moving up cancels the jump and returns no
					// gravity.
					if (RideAnimeGadgetLayoutObject != null && 0 <= JumpVec)
					{
						Jump = false;
						JumpVec = jumpVec = 0;
					}
					break;
			}

			// Shoot is a one-time vertical kick clamped to plus or minus (TileHeight - 1). With
			// TileHeight 32, JumpVec 0 and shoot 40, JumpVec becomes -40 and is clamped to -31.
			// The value is then cleared so it applies once.
			float shoot = shootMemoryItem.Value;
			if (shoot != 0)
			{
				JumpVec -= shoot;
				int height = acPlayerEngine.CurrentPlugInData.TileHeight - 1;
				if (height < JumpVec)
				{
					JumpVec = height;
				}
				else if (-height > JumpVec)
				{
					JumpVec = -height;
				}
				shootMemoryItem.Value = 0;
			}

			return jumpVec;
		}

		/// <summary>
		/// 落下加速度を割合で計算する
		/// </summary>
		/// <param name="acPlayerEngine">ACプレイヤーエンジン</param>
		/// <param name="jumpVec">落下加速度</param>
		/// <returns>重力</returns>
		protected override float CalcGravity(ACPlayerEngine acPlayerEngine, float jumpVec)
		{
			// 重力の値を変更
			return base.CalcGravity(acPlayerEngine, jumpVec) * acPlayerEngine.ProjectData.GetMemoryValue(MemoryType.Gravity) / 100;
		}

		/// <summary>
		/// ダメージを計算する
		/// </summary>
		/// <param name="acPlayerEngine">ACプレイヤーエンジン</param>
		/// <param name="attack">攻撃値</param>
		/// <returns>ダメージを受けれるならば<c>true</c></returns>
		public bool CalcDamage(ACPlayerEngine acPlayerEngine, float attack)
		{
			// まずは攻撃値と防御力を調べる
			if (!CalcDamage())
			{
				// Without the base check passing, nothing is queued and blinking does not start.
				return false;
			}

			// ダメージ値を計算　攻撃値 * （防御力 / 100）
			acPlayerEngine.AddPlayerHp -= attack * GetStatusParam(StatusParamType.Damage) / 100;

			// 無敵状態に移行して当たり判定を無くす
			SetBlinkTime(acPlayerEngine);

			// Damage is queued, not applied. Attack 20 with a defence param of 50 queues 20 * 50 /
			// 100 = 10 HP loss, which UpdateGadget applies.
			return true;
		}

		/// <summary>
		/// ダメージを計算する
		/// </summary>
		/// <param name="acPlayerEngine">ACプレイヤーエンジン</param>
		/// <param name="attackerObject">攻撃してくるアニメーションゲージのオブジェクト</param>
		/// <param name="checkAttack">攻撃値を比べるならば<c>true</c></param>
		/// <returns>ダメージを受けれるならば<c>true</c></returns>
		public override bool CalcDamage(ACPlayerEngine acPlayerEngine, AnimeGadgetLayoutObject attackerObject, bool checkAttack)
		{
			// 引数ありが使われる場合は、敵弾に接触して攻撃してくるとき
			return CalcDamage(acPlayerEngine, attackerObject.GetStatusParam(StatusParamType.Attack));
		}

		/// <summary>
		/// 移動方向を取得する
		/// </summary>
		/// <param name="acPlayerEngine">ACプレイヤーエンジン</param>
		/// <returns>移動方向</returns>
		private DirType GetMoveDir(ACPlayerEngine acPlayerEngine)
		{
			// ウィープ中は何もしない
			if (acPlayerEngine.Wiper.Wipe && acPlayerEngine.Wiper.WipeType == WipeType.FadeOut)
			{
				// No input counts during a fade-out wipe.
				return DirType.None;
			}

			// ゲームパッドの状況
			ButtonType buttonType = acPlayerEngine.GetControllerButtonType(SrcData.AnimeGadgetData.MoveParam.ControllerType, ButtonStatusType.Hold);

			// 1回だけ移動可能かを調べる変数
			DirType moveDir = DirType.None;

			// 左右移動(移動中はいかなる場合も移動を許す)
			if ((buttonType & ButtonType.Left) == ButtonType.Left)
			{
				// Left wins when left and right are both held.
				moveDir = DirType.Left;
			}
			else if ((buttonType & ButtonType.Right) == ButtonType.Right)
			{
				moveDir = DirType.Right;
			}

			// 横スクロール以外なら上下にも移動できる
			if (acPlayerEngine.CurrentPlugInData.PlugInType != PlugInType.Horizontal)
			{
				// 上下移動(移動中はいかなる場合も移動を許す)
				if ((buttonType & ButtonType.Top) == ButtonType.Top)
				{
					// Vertical input is OR-ed with horizontal, so Left plus Top gives Left|Up. Top
					// wins over Bottom, and horizontal mode never yields a vertical direction.
					moveDir |= DirType.Up;
				}
				else if ((buttonType & ButtonType.Bottom) == ButtonType.Bottom)
				{
					moveDir |= DirType.Down;
				}
			}

			return moveDir;
		}
		#endregion
	}
}
