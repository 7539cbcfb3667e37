/*
 * Runs one layer of a canvas: a grid of tile objects plus the gadget, text and item objects placed
 * on the layer, driving their update, collision, location-adjust and draw passes. Initialize
 * builds the tiles from the layout position dictionary. It also records which rows hold tiles and
 * the bounding tile rectangle that DrawTile clips to, then creates the gadget objects. Objects and
 * tiles join or leave through queues (AddDrawObject, RemoveDrawObject, AddUpdateTileObject,
 * RemoveUpdateTileObject), and Update applies these queues around its passes so the lists are
 * never changed while being enumerated. Anime gadgets are also mirrored in AnimeGadgetObjectList
 * and in a player-group or non-player-group list, and these must stay in step with
 * UpdateObjectList.
 */
using ACTKoolData;
using ACTKoolData.Material;
using ACTKoolData.PlugIn;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace ACPlayer.Object
{
	/// <summary>
	/// キャンバスのレイヤーオブジェクト
	/// </summary>
	public class CanvasLayerObject : DrawObject<CanvasLayerData>
	{
		/// <summary>
		/// 親オブジェクト
		/// </summary>
		public PlugInCanvasObject ParentCanvas { get; private set; }

		/// <summary>
		/// レイヤー番号
		/// </summary>
		public byte LayerIdx { get; private set; }

		#region タイル関連

		/// <summary>
		/// キャンバスレイアウトのプラグインデータ
		/// </summary>
		private readonly PlugInData plugInData;

		/// <summary>
		/// 描画タイルの矩形
		/// </summary>
		private Rectangle drawTileRect;

		/// <summary>
		/// 描画タイルの行フラグ
		/// </summary>
		private byte[] drawTileLineFlags;

		/// <summary>
		/// タイルオブジェクト配列
		/// </summary>
		public TileObject[,] TileObjects { get; set; }

		/// <summary>
		/// 更新用タイルオブジェクトリスト
		/// </summary>
		public List<TileObject> UpdateTileObjectList { get; set; }

		/// <summary>
		/// 追加用タイルオブジェクトリスト
		/// </summary>
		private List<TileObject> addTileObjectList = new List<TileObject>();

		/// <summary>
		/// 削除用タイルオブジェクトリスト
		/// </summary>
		private List<TileObject> removeTileObjectList = new List<TileObject>();
		#endregion

		#region ゲーム部品用更新オブジェクトリスト

		/// <summary>
		/// 更新用オブジェクトリスト
		/// </summary>
		public List<DrawObject> UpdateObjectList { get; set; }

		/// <summary>
		/// 追加用オブジェクトリスト
		/// </summary>
		private List<DrawObject> addObjectList = new List<DrawObject>();

		/// <summary>
		/// 追加用オブジェクトリストを取得
		/// </summary>
		public List<DrawObject> AddObjectList
		{
			get { return addObjectList; }
		}

		/// <summary>
		/// 削除用オブジェクトリスト
		/// </summary>
		private List<DrawObject> removeObjectList = new List<DrawObject>();
		#endregion

		/// <summary>
		/// アニメ付きギミックオブジェクトリスト
		/// </summary>
		public List<AnimeGadgetLayoutObject> AnimeGadgetObjectList { get; set; }
		/// <summary>
		/// 味方アニメ付きギミックオブジェクトリスト
		/// </summary>
		public List<AnimeGadgetLayoutObject> PlayerGroupObjectList { get; set; }
		/// <summary>
		/// 非味方アニメ付きギミックオブジェクトリスト
		/// </summary>
		public List<AnimeGadgetLayoutObject> NonPlayerGroupObjectList { get; set; }

		/// <summary>
		/// キャンバス一単体のサイズ[ピクセル]を取得
		/// </summary>
		public override Vector2 Size
		{
			get { return ParentCanvas.Size; }
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="srcData">プラグインレイアウト・キャンバスのレイヤーデータ</param>
		/// <param name="parentCanvas">親オブジェクト</param>
		/// <param name="layerIdx">レイヤー番号</param>
		/// <param name="tileLineCnt">タイル横列数</param>
		/// <param name="tileColumnCnt">タイル縦行数</param>
		/// <param name="plugInData">プラグインデータ</param>
		public CanvasLayerObject(CanvasLayerData srcData, PlugInCanvasObject parentCanvas, byte layerIdx,
				int tileLineCnt, int tileColumnCnt, PlugInData plugInData)
			: base(srcData)
		{
			this.plugInData = plugInData;
			ParentCanvas = parentCanvas;
			LayerIdx = layerIdx;
			// The grid is indexed [y, x], so its first dimension is the row count and its second
			// the column count.
			TileObjects = new TileObject[tileLineCnt, tileColumnCnt];
			// Row flags pack one bit per tile row, four rows per byte, with only the low four bits
			// used; the size rounds up, e.g. 10 rows need (10 + 3) / 4 = 3 bytes.
			drawTileLineFlags = new byte[(tileLineCnt + (4 - 1)) / 4];
			UpdateTileObjectList = new List<TileObject>();
			// Capacities are sized from the gadget count as a preallocation only; the lists still
			// grow if more objects are queued later.
			UpdateObjectList = new List<DrawObject>(SrcData.GadgetLayoutDataDic.Count);
			AnimeGadgetObjectList = new List<AnimeGadgetLayoutObject>(SrcData.GadgetLayoutDataDic.Count);
			PlayerGroupObjectList = new List<AnimeGadgetLayoutObject>();
			NonPlayerGroupObjectList = new List<AnimeGadgetLayoutObject>(SrcData.GadgetLayoutDataDic.Count);
		}

		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="acPlayerEngine">ACPlayerエンジン</param>
		public override void Initialize(ACPlayerEngine acPlayerEngine)
		{
			PlugInData plugInData = acPlayerEngine.CurrentPlugInData;
			int tileWidth = plugInData.TileWidth, tileHeight = plugInData.TileHeight;
			Dictionary<Point, Point>.Enumerator enumerator = SrcData.LayoutTilePosDic.GetEnumerator();
			int maxX, minX, maxY, minY;
			// The minimums start at the grid size and the maximums at 0, so the first in-range
			// tile sets both ends of the bounding rectangle.
			minX = TileObjects.GetLength(1);
			minY = TileObjects.GetLength(0);
			maxX = maxY = 0;
			while (enumerator.MoveNext())
			{
				int x = enumerator.Current.Key.X;	// タイル横位置[タイル個数]
				int y = enumerator.Current.Key.Y;	// タイル縦位置[タイル個数]
				// Positions outside the grid are skipped, so layout data larger than the grid
				// neither throws nor marks row flags.
				if (y < 0 || TileObjects.GetLength(0) <= y || x < 0 || TileObjects.GetLength(1) <= x)
				{
					continue;
				}
				TileObject tileObject = new TileObject(
					ParentCanvas.SrcData.TileData,
					enumerator.Current.Value,
					new Vector2(x * tileWidth, y * tileHeight));
				tileObject.Initialize(acPlayerEngine);
				TileObjects[y, x] = tileObject;
				// Only tiles whose IsUpdate is set are queued; they join UpdateTileObjectList at
				// the start of the first Update.
				AddUpdateTileObject(tileObject);

				// 行[縦位置]フラグを設定
				drawTileLineFlags[y / 4] |= (byte)(1 << (y % 4));
				if (x < minX)
				{
					minX = x;
				}
				if (y < minY)
				{
					minY = y;
				}
				if (maxX < x)
				{
					maxX = x;
				}
				if (maxY < y)
				{
					maxY = y;
				}
			}

			// 描画矩形を求める
			drawTileRect.X = minX;
			drawTileRect.Y = minY;
			// Max values are inclusive, hence the + 1: tiles at x = 3 and x = 7 give X = 3, Width
			// = 5, so Right = 8 is one past the last column.
			drawTileRect.Width = maxX - minX + 1;
			drawTileRect.Height = maxY - minY + 1;

			Dictionary<string, GadgetLayoutData>.Enumerator gadgetLayoutEnumerator =
				SrcData.GadgetLayoutDataDic.GetEnumerator();
			while (gadgetLayoutEnumerator.MoveNext())
			{
				// Each layout entry is tested as anime, then text, then item; an entry of any
				// other type creates no object.
				AnimeGadgetLayoutData srcAnimeGadgetLayoutData = gadgetLayoutEnumerator.Current.Value as AnimeGadgetLayoutData;
				DrawObject drawObject;
				if (null == srcAnimeGadgetLayoutData)	// アニメギミックではない
				{
					TextGadgetLayoutData textGadgetLayoutData = gadgetLayoutEnumerator.Current.Value as TextGadgetLayoutData;
					if (null != textGadgetLayoutData)	// テキスト
					{
						TextGadgetLayoutObject textGadgetLayoutObject = new TextGadgetLayoutObject(textGadgetLayoutData, this);
						textGadgetLayoutObject.Initialize(acPlayerEngine);
						AddDrawObject(textGadgetLayoutObject);
					}
					else
					{
						ItemGadgetLayoutData itemGadgetLayoutData = gadgetLayoutEnumerator.Current.Value as ItemGadgetLayoutData;
						if (null != itemGadgetLayoutData) // アイテム
						{
							ItemGadgetLayoutObject itemGadgetLayoutObject = new ItemGadgetLayoutObject(itemGadgetLayoutData, this);
							itemGadgetLayoutObject.Initialize(acPlayerEngine);
							AddDrawObject(itemGadgetLayoutObject);
						}
					}
					// Text and item objects are already initialized and queued, so the anime-only
					// handling below is skipped for them.
					continue;
				}
				// The player gadget gets no object when the engine is linked; otherwise it becomes
				// the engine's player object and is inserted at the front of the add queue, so
				// after the merge it comes first in update and draw order.
				if (srcAnimeGadgetLayoutData.AnimeGadgetData == plugInData.PlayerGadgetData)	// プレイヤー
				{
					if (acPlayerEngine.IsLink)
					{
						drawObject = null;
					}
					else
					{
						acPlayerEngine.PlayerGadgetLayoutObject = new PlayerAnimeGadgetLayoutObject(
							srcAnimeGadgetLayoutData, this, ACPlayerEngine.PlayerFamilyId);
						drawObject = acPlayerEngine.PlayerGadgetLayoutObject;
						addObjectList.Insert(0, drawObject);
					}
				}
				else
				{
					drawObject = new NonPlayerAnimeGadgetLayoutObject(
						srcAnimeGadgetLayoutData, this, acPlayerEngine.NewFamilyId);
					AddDrawObject(drawObject);
				}
				// drawObject stays null only in the linked-player case.
				if (null != drawObject)
				{
					drawObject.Initialize(acPlayerEngine);
				}
			}
		}

		/// <summary>
		/// 更新
		/// </summary>
		/// <param name="acPlayerEngine">ACPlayerエンジン</param>
		/// <param name="elapsedGameTime">前回の update() からの経過時間</param>
		public override void Update(ACPlayerEngine acPlayerEngine, TimeSpan elapsedGameTime)
		{
			AnimeGadgetLayoutObject animeGadgetLayoutObject;

			// 追加予約があれば追加
			foreach (TileObject addTileObject in addTileObjectList)
			{
				UpdateTileObjectList.Add(addTileObject);
			}
			foreach (DrawObject addObject in addObjectList)
			{
				UpdateObjectList.Add(addObject);
				animeGadgetLayoutObject = addObject as AnimeGadgetLayoutObject;
				if (null != animeGadgetLayoutObject)
				{
					AnimeGadgetObjectList.Add(animeGadgetLayoutObject);
					// PlayerGroup is read when the object is merged to pick its group list, and
					// read again at removal to pick the list to remove from.
					if (animeGadgetLayoutObject.PlayerGroup)
					{
						PlayerGroupObjectList.Add(animeGadgetLayoutObject);
					}
					else
					{
						NonPlayerGroupObjectList.Add(animeGadgetLayoutObject);
					}
				}
			}

			addTileObjectList.Clear();
			AddObjectList.Clear();
			// The removal queues are emptied here, before the update passes, so only removals
			// requested while objects update in this call are applied below; requests made earlier
			// are dropped. Additions queued during the passes wait in addObjectList until the next
			// Update.
			removeTileObjectList.Clear();
			removeObjectList.Clear();

			// These loops must not change UpdateTileObjectList or UpdateObjectList directly, since
			// List enumeration throws after modification; objects use the queue methods instead.
			foreach (TileObject updateTileObject in UpdateTileObjectList)
			{
				updateTileObject.Update(acPlayerEngine, this, elapsedGameTime);
			}
			foreach (DrawObject updateObject in UpdateObjectList)
			{
				updateObject.Update(acPlayerEngine, elapsedGameTime);
			}

			// 削除リストから削除
			foreach (TileObject removeTileObject in removeTileObjectList)
			{
				UpdateTileObjectList.Remove(removeTileObject);
			}
			foreach (DrawObject removeObject in removeObjectList)
			{
				// Each removed object is handed to the engine's recycle list and then taken out of
				// the update list and its anime gadget lists.
				acPlayerEngine.AddRecycleObject(removeObject);
				UpdateObjectList.Remove(removeObject);
				animeGadgetLayoutObject = removeObject as AnimeGadgetLayoutObject;
				if (null != animeGadgetLayoutObject)
				{
					AnimeGadgetObjectList.Remove(animeGadgetLayoutObject);
					if (animeGadgetLayoutObject.PlayerGroup)
					{
						PlayerGroupObjectList.Remove(animeGadgetLayoutObject);
					}
					else
					{
						NonPlayerGroupObjectList.Remove(animeGadgetLayoutObject);
					}
				}
			}
		}

		/// <summary>
		/// 衝突の更新
		/// </summary>
		/// <param name="acPlayerEngine">ACPlayerエンジン</param>
		public override void UpdateCollision(ACPlayerEngine acPlayerEngine)
		{
			DrawObject drawObject;
			// Only gadget objects get collision and location passes; tiles take part in Update and
			// DrawTile only.
			using (List<DrawObject>.Enumerator updateEnumerator = UpdateObjectList.GetEnumerator())
			{
				while (updateEnumerator.MoveNext())
				{
					drawObject = updateEnumerator.Current;
					drawObject.UpdateCollision(acPlayerEngine);
				}
			}
		}

		/// <summary>
		/// 位置補正を行う
		/// </summary>
		/// <param name="acPlayerEngine">ACPlayerエンジン</param>
		public override void AdjustLocation(ACPlayerEngine acPlayerEngine)
		{
			DrawObject drawObject;
			using (List<DrawObject>.Enumerator updateEnumerator = UpdateObjectList.GetEnumerator())
			{
				while (updateEnumerator.MoveNext())
				{
					drawObject = updateEnumerator.Current;
					drawObject.AdjustLocation(acPlayerEngine);
				}
			}
		}

		/// <summary>
		/// ゲーム部品のマスを描画
		/// </summary>
		/// <param name="sb">SpriteBatch</param>
		/// <param name="drawParam">描画パラメータ</param>
		private void DrawTile(SpriteBatch sb, DrawParam drawParam)
		{
			// 画面サイズを取得
			int viewWidth = sb.GraphicsDevice.Viewport.Width, viewHeight = sb.GraphicsDevice.Viewport.Height;

			// レイヤーパーセント分ずらす
			int dx, dy;
			// Speed is a percentage of the camera offset that scrolls this layer, e.g. offset.X =
			// -400 at 50 gives dx = -200; at 100 the offset is used directly.
			float layerPercent = SrcData.Speed;
			if (100 == layerPercent)
			{
				dx = (int)drawParam.Offset.X;
				dy = (int)drawParam.Offset.Y;
			}
			else
			{
				dx = (int)(drawParam.Offset.X * layerPercent / 100);
				dy = (int)(drawParam.Offset.Y * layerPercent / 100);
			}

			// 見えない範囲のチェック
			if ((viewWidth <= dx) || (viewHeight <= dy))
			{
				return;
			}

			// 画面内に表示されるブロック範囲を求める
			int top = -(dy / plugInData.TileHeight);
			int left = -(dx / plugInData.TileWidth);
			int bottom = (viewHeight - dy - 1) / plugInData.TileHeight;
			int right = (viewWidth - dx - 1) / plugInData.TileWidth;

			// マスのチェック
			if (top < drawTileRect.Top)
			{
				top = drawTileRect.Top;
			}
			else if (drawTileRect.Bottom <= top)
			{
				return;
			}
			if (left < drawTileRect.Left)
			{
				left = drawTileRect.Left;
			}
			else if (drawTileRect.Right <= left)
			{
				return;
			}
			if (drawTileRect.Bottom <= bottom)
			{
				bottom = drawTileRect.Bottom - 1;
			}
			if (drawTileRect.Right <= right)
			{
				right = drawTileRect.Right - 1;
			}
			if (!(top <= bottom && left <= right))
			{
				return;
			}

			// drawRectangle starts at the layer origin; Y is advanced to row top here and X is
			// reset at the start of each drawn row.
			Rectangle drawRectangle =
				new Rectangle(dx, dy, plugInData.TileWidth, plugInData.TileHeight);
			Rectangle tileImageSrcRectangle =
				new Rectangle(0, 0, plugInData.TileWidth, plugInData.TileHeight);
			drawRectangle.Y += top * plugInData.TileHeight;
			for (int y = top; y <= bottom; y++)
			{
				// 行位置の中に描画マスがある場合
				if (0 != (drawTileLineFlags[y / 4] & (1 << (y % 4))))
				{
					drawRectangle.X = dx + left * plugInData.TileWidth;
					for (int x = left; x <= right; x++)
					{
						TileObject tileObject = TileObjects[y, x];
						// A tile whose source cell is (0, 0) is never drawn; any other cell picks
						// its source rectangle from the tile texture, e.g. TilePos (2, 1) with
						// 32x32 tiles reads (64, 32).
						if (null != tileObject &&
								(0 < tileObject.TilePos.X || 0 < tileObject.TilePos.Y))
						{
							tileImageSrcRectangle.X = tileObject.TilePos.X * plugInData.TileWidth;
							tileImageSrcRectangle.Y = tileObject.TilePos.Y * plugInData.TileHeight;
							sb.Draw(ParentCanvas.SrcData.TileData.Texture, drawRectangle, tileImageSrcRectangle,
								Color.White);
						}
						drawRectangle.X += plugInData.TileWidth;
					}
				}
				drawRectangle.Y += plugInData.TileHeight;
			}
		}

		/// <summary>
		/// 描画
		/// </summary>
		/// <param name="sb">SpriteBatch</param>
		/// <param name="drawParam">描画パラメータ</param>
		public override void Draw(SpriteBatch sb, DrawParam drawParam)
		{
			// ゲーム部品のマスを描画
			DrawTile(sb, drawParam);

			DrawObject drawObject;
			using (List<DrawObject>.Enumerator updateEnumerator = UpdateObjectList.GetEnumerator())
			{
				while (updateEnumerator.MoveNext())
				{
					drawObject = updateEnumerator.Current;
					drawObject.Draw(sb, drawParam);
				}
			}
		}

		/// <summary>
		/// アニメデータ付きギミックレイアウトをその場に作成
		/// </summary>
		/// <param name="acPlayerEngine">ACPlayerエンジン</param>
		/// <param name="location">作成位置</param>
		/// <param name="gadgetData">アニメデータ付きギミックデータ</param>
		/// <param name="familyId">ファミリーID</param>
		public void CreateGadget(ACPlayerEngine acPlayerEngine, Vector2 location, AnimeGadgetData gadgetData, uint familyId)
		{
			// The object is obtained from the engine rather than constructed, then given its
			// location, data, layer and family before the engine-level Initialize; it joins the
			// lists at the next Update.
			NonPlayerAnimeGadgetLayoutObject layoutObject = acPlayerEngine.GetNonPlayerAnimeGadgetLayoutObject();
			layoutObject.Initialize(location, gadgetData, this, familyId);
			layoutObject.Initialize(acPlayerEngine);
			AddDrawObject(layoutObject);
		}

		/// <summary>
		/// 所持アイテムをその場に作成
		/// </summary>
		/// <param name="acPlayerEngine">ACPlayerエンジン</param>
		/// <param name="location">作成位置</param>
		/// <param name="itemData">アイテムデータ</param>
		public void CreateItem(ACPlayerEngine acPlayerEngine, Vector2 location, ACTKoolData.Menu.ItemData itemData)
		{
			// A null item creates nothing.
			if (null == itemData)
			{
				return;
			}
			ItemGadgetLayoutObject layoutObject = new ItemGadgetLayoutObject(location, itemData, this);
			layoutObject.Initialize(acPlayerEngine);
			AddDrawObject(layoutObject);
		}

		/// <summary>
		/// 更新オブジェクトを追加予約
		/// </summary>
		/// <param name="addTileObject">追加タイルオブジェクト</param>
		public void AddUpdateTileObject(TileObject addTileObject)
		{
			// Tiles without IsUpdate never join the update list, and a tile already in it is not
			// queued again.
			if (!addTileObject.IsUpdate)
			{
				return;
			}
			if (0 <= UpdateTileObjectList.IndexOf(addTileObject))
			{
				return;
			}
			addTileObjectList.Add(addTileObject);
		}

		/// <summary>
		/// 更新オブジェクトを削除予約
		/// </summary>
		/// <param name="removeTileObject">削除タイルオブジェクト</param>
		public void RemoveUpdateTileObject(TileObject removeTileObject)
		{
			// Only tiles currently in the update list are queued, so removing a tile that is still
			// waiting in the add queue has no effect.
			if (0 > UpdateTileObjectList.IndexOf(removeTileObject))
			{
				return;
			}
			removeTileObjectList.Add(removeTileObject);
		}

		/// <summary>
		/// 描画オブジェクトを追加予約
		/// </summary>
		public void AddDrawObject(DrawObject addObject)
		{
			// Additions are queued without any duplicate or null check.
			addObjectList.Add(addObject);
		}

		/// <summary>
		/// 更新オブジェクトを削除予約
		/// </summary>
		public void RemoveDrawObject(DrawObject removeObject)
		{
			// Only objects already merged into UpdateObjectList are queued; an object still
			// waiting in the add queue is not found here.
			if (0 > UpdateObjectList.IndexOf(removeObject))
			{
				return;
			}
			removeObjectList.Add(removeObject);
		}

		/// <summary>
		/// 登録ギミックオブジェクトを全て削除
		/// </summary>
		/// <param name="acPlayerEngine">ACPlayerエンジン</param>
		public void RecycleAll(ACPlayerEngine acPlayerEngine)
		{
			DrawObject drawObject;
			using (List<DrawObject>.Enumerator updateEnumerator = UpdateObjectList.GetEnumerator())
			{
				while (updateEnumerator.MoveNext())
				{
					drawObject = updateEnumerator.Current;
					// Every object is handed to the engine's recycle list, but none is removed
					// from this layer's lists.
					acPlayerEngine.AddRecycleObject(drawObject);
				}
			}
		}

		/// <summary>
		/// プレイヤーアニメギミックオブジェクトを追加
		/// </summary>
		/// <param name="playerGadgetObject">プレイヤーアニメギミックオブジェクト</param>
		public void AddPlayerAnimeGadgetLayoutObject(PlayerAnimeGadgetLayoutObject playerGadgetObject)
		{
			// Unlike the queued path, this changes the lists at once, so it must not run while
			// Update, UpdateCollision, AdjustLocation or Draw is enumerating UpdateObjectList.
			UpdateObjectList.Insert(0, playerGadgetObject);
			AnimeGadgetObjectList.Insert(0, playerGadgetObject);
			PlayerGroupObjectList.Insert(0, playerGadgetObject);
		}

		/// <summary>
		/// プレイヤーアニメギミックオブジェクトを削除
		/// </summary>
		/// <param name="playerGadgetObject">プレイヤーアニメギミックオブジェクト</param>
		public void RemovePlayerAnimeGadgetLayoutObject(PlayerAnimeGadgetLayoutObject playerGadgetObject)
		{
			// The player object is taken out of the three lists directly and is not handed to the
			// recycle list.
			UpdateObjectList.Remove(playerGadgetObject);
			AnimeGadgetObjectList.Remove(playerGadgetObject);
			PlayerGroupObjectList.Remove(playerGadgetObject);
		}
	}
}
