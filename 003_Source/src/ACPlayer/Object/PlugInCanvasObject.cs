/*
 * Runs one canvas scene: Initialize builds branch-condition objects, layer objects, a camera and
 * an optional menu from the CanvasData, and Update then advances the camera, menu, wallpaper
 * scroll, layers and branch checks in that order each frame. Draw clears to the background colour,
 * tiles the wallpaper in screen space, draws the layers shifted by the camera location, then the
 * menu and any message window. Initialize must run before Update, Draw, SetMessage or
 * IsCameraActive, since these read CameraGadgetLayoutObject without a null check.
 * wallpaperLocation is written by the update path and read by the draw path, and canvasTime only
 * grows while the scene lives.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ACTKoolData;
using ACTKoolData.PlugIn;
using ACTKoolData.Menu;
using ACTKoolData.Material;
using ACTKoolData.Animation;

namespace ACPlayer.Object
{
    /// <summary>
    /// Canvas scene object; the base class exposes the scene's CanvasData as SrcData.
    /// </summary>
    public class PlugInCanvasObject : DrawObject<CanvasData>
    {
        /// <summary>
        /// Supplies the tile width and height used for TileSize and for the per-layer tile counts;
        /// both must be non-zero or the integer divisions throw.
        /// </summary>
        private readonly PlugInData plugInData;
        /// <summary>
        /// 背景の移動量
        /// </summary>
        private Vector2 wallpaperLocation;
        /// <summary>
        /// Holds the flowchart link given to Initialize; it is null when the single-argument
        /// overload is used.
        /// </summary>
        private FlowchartLinkData startFlowchartLinkData;
        /// <summary>
        /// Canvas分岐条件オブジェクト配列
        /// </summary>
        private CanvasBranchConditionObject[] canvasBranchConditionObjects;
        /// <summary>
        /// キャンバスが始まってからの経過時間
        /// </summary>
        private TimeSpan canvasTime;
        /// <summary>
        /// メッセージを表示しているかどうかのフラグ
        /// </summary>
        private bool showMessage;
        /// <summary>
        /// メッセージ用のパーツオブジェクト
        /// </summary>
        private PartsLayoutObject messagePartsLayoutObject;
        /// <summary>
        /// 壁紙の更新処理を差し替えるようのデリゲートプロパティ
        /// </summary>
        public CustomUpdateWallpaper CustomUpdateWallpaper { get; set; }
        /// <summary>
        /// 壁紙の描画処理を差し替えもするようのデリゲートプロパティ
        /// </summary>
        public CustomDrawWallpaper CustomDrawWallpaper { get; set; }
        /// <summary>
        /// プロジェクトデータクラス
        /// </summary>
        public ProjectData ProjectData { get; private set; }
        /// <summary>
        /// Canvasシーン内のCanvasレイヤーオブジェクト配列
        /// </summary>
        public CanvasLayerObject[] CanvasLayerObjects { get; set; }
        /// <summary>
        /// Canvasシーンの関連メニュー
        /// </summary>
        public MenuCanvasObject MenuCanvasObject { get; set; }
        /// <summary>
        /// カメラに関するオブジェクト配置データオブジェクト
        /// </summary>
        public CameraGadgetLayoutObject CameraGadgetLayoutObject { get; set; }
        /// <summary>
        /// Canvasシーンの広さを返します
        /// </summary>
        public override Vector2 Size { get { return new Vector2(SrcData.Width, SrcData.Height); } }
        /// <summary>
        /// ビューポートのタイル単位でのサイズを返します
        /// </summary>
        public Vector2 TileSize { get { return new Vector2(SrcData.Width / plugInData.TileWidth, SrcData.Height / plugInData.TileHeight); } }
        /// <summary>
        /// メニューが開かれてるかどうかを返します
        /// </summary>
        public bool IsOpenMenu { get { if (MenuCanvasObject == null) return false; return MenuCanvasObject.IsOpen; } }
        /// <summary>
        /// メッセージがひょじされているかどうかを返します
        /// </summary>
        public bool IsShowMessage { get { return showMessage; } }
        /// <summary>
        /// 新しいCanvasオブジェクトを構築します
        /// </summary>
        /// <param name="srcData">構築後の参照データ</param>
        /// <param name="projectData">プロジェクトデータ</param>
        /// <param name="plugInData">プラグインデータ</param>
        public PlugInCanvasObject(CanvasData srcData, ProjectData projectData, PlugInData plugInData):base(srcData)
        {
            // The scroll offset starts at zero, so the first wallpaper tile is placed by the
            // arrange type alone.
            wallpaperLocation = Vector2.Zero;
            ProjectData = projectData;
            this.plugInData = plugInData;
            // One reusable message window whose WindowLayoutData is overwritten by every
            // SetMessage call.
            messagePartsLayoutObject = new PartsLayoutObject(new WindowLayoutData());
        }
        /// <summary>
        /// Canvasオブジェクトの初期化処理を行います
        /// <param name="acPlayerEngine">ACPlayer全体を統括している参照</param>
        /// </summary>
        public void Initialize(ACPlayerEngine acPlayerEngine, FlowchartLinkData flowchartLinkData)
        {
            //canvasBranchConditionObjects
            canvasBranchConditionObjects = new CanvasBranchConditionObject[SrcData.CanvasBranchConditionDatas.Length];
            // Conditions keep the data's order, which matters because UpdateBranch acts only on
            // the first one that reports a branch.
            for (int i = 0; i < canvasBranchConditionObjects.Length; i++)
            {
                // Each condition is initialized right after construction, before the next one is
                // created.
                canvasBranchConditionObjects[i] = new CanvasBranchConditionObject(SrcData.CanvasBranchConditionDatas[i]);
                canvasBranchConditionObjects[i].Initialize(acPlayerEngine);
            }
            //BG、エネミー、ギミック、プレイヤーレイヤー
            CanvasLayerObjects = new CanvasLayerObject[SrcData.CanvasLayerDatas.Length];
            //y方向に画面を幾つつなげる必要があるか
            int rowTileCount = (SrcData.Height + plugInData.TileHeight - 1) / plugInData.TileHeight;
            //x方向に画面を幾つつなげる必要があるか
            int colTileCount = (SrcData.Width + plugInData.TileWidth - 1) / plugInData.TileWidth;
            //CanvasLayerObjectList
            if (!acPlayerEngine.IsLink) acPlayerEngine.PlayerGadgetLayoutObject = null;
            //GadgetLayoutDataを元にオブジェクトを生成
            byte layerIdx = 0;
            // Layers are built in data order; the camera search below reads the engine's player
            // reference after every layer's Initialize has run.
            foreach (CanvasLayerData canvasLayerData in SrcData.CanvasLayerDatas)
            {
                // Each layer receives tile counts rounded up, e.g. a height of 500 with TileHeight
                // 240 gives (500 + 239) / 240 = 3 rows.
                CanvasLayerObject canvasLayerObject = new CanvasLayerObject(canvasLayerData, this, layerIdx, rowTileCount, colTileCount, plugInData);
                canvasLayerObject.Initialize(acPlayerEngine);
                // The post-increment stores the layer in the same slot as the index handed to its
                // constructor.
                CanvasLayerObjects[layerIdx++] = canvasLayerObject;
            }
            // Cleared so that a camera from a previous Initialize call is never reused.
            CameraGadgetLayoutObject = null;
            foreach (CanvasLayerObject canvasLayerObject in CanvasLayerObjects) 
            {
                foreach (var pair in canvasLayerObject.SrcData.CameraGadgetLayoutDataDic)
                {
                    // Camera ranges are stored in viewport units and scaled to pixels here, e.g.
                    // (1, 0, 2, 1) with an 800x600 viewport becomes (800, 0, 1600, 600).
                    Rectangle range = pair.Value.Range;
                    range.X *= acPlayerEngine.Viewport.Width;
                    range.Y *= acPlayerEngine.Viewport.Height;
                    range.Width *= acPlayerEngine.Viewport.Width;
                    range.Height *= acPlayerEngine.Viewport.Height;
                    // Without a flowchart link and with a player present, only a camera whose
                    // range contains the player's position is accepted; otherwise the first camera
                    // in the layer is taken.
                    if (flowchartLinkData == null && acPlayerEngine.PlayerGadgetLayoutObject != null 
                        && !range.Contains((int)acPlayerEngine.PlayerGadgetLayoutObject.Location.X, (int)acPlayerEngine.PlayerGadgetLayoutObject.Location.Y)) continue;
                    CameraGadgetLayoutObject = new CameraGadgetLayoutObject(pair.Value, canvasLayerObject);
                    // Stops at the first accepted camera in this layer.
                    break;
                }
                // Moves to the next layer only when this layer produced no camera; otherwise the
                // outer loop ends too.
                if (CameraGadgetLayoutObject == null) continue;
                break;
            }
            // Fallback camera that follows the player over the whole canvas, in viewport units by
            // integer division (2000 / 800 = 2); it is attached to the first layer, so at least
            // one layer must exist.
            if (CameraGadgetLayoutObject == null)
                CameraGadgetLayoutObject = new CameraGadgetLayoutObject(acPlayerEngine.PlayerGadgetLayoutObject,
                    new Rectangle(0, 0, SrcData.Width / acPlayerEngine.Viewport.Width, SrcData.Height / acPlayerEngine.Viewport.Height), CanvasLayerObjects[0]);
            CameraGadgetLayoutObject.Initialize(acPlayerEngine);
            //MenuObject
            if (SrcData.MenuCanvasData != null)
            {
                // A menu exists only when the data defines one; IsOpenMenu, UpdateMenu and Draw
                // all allow it to be null.
                MenuCanvasObject = new MenuCanvasObject(SrcData.MenuCanvasData);
                MenuCanvasObject.Initialize(acPlayerEngine);
            }

            //プレイヤーが存在していた場合に攻撃データをリセット
            if (acPlayerEngine.PlayerGadgetLayoutObject != null) acPlayerEngine.PlayerGadgetLayoutObject.ResetAttackData();
            //flowchartLinkIndexの設定
            startFlowchartLinkData = flowchartLinkData;
        }
        /// <summary>
        /// Canvasオブジェクトの初期化処理を行います
        /// <param name="acPlayerEngine">ACPlayer全体を統括している参照</param>
        /// </summary>
        public override void Initialize(ACPlayerEngine acPlayerEngine)
        {
            // Passing no flowchart link makes the camera choice depend on the player's position.
            Initialize(acPlayerEngine, null);
        }
        /// <summary>
        /// 壁紙の移動を行います
        /// </summary>
        /// <param name="acPlayerEngine">ACPlayer全体を統括している参照</param>
        /// <param name="elapsedGameTime">前回の更新から実際の時間</param>
        private void DefaultUpdateWallpaper(ACPlayerEngine acPlayerEngine, TimeSpan elapsedGameTime)
        {
            // The move vector is in pixels per 1/60 s frame, so elapsed time is converted to
            // frames, e.g. 33.3 ms gives 2 frames and a vector of (1.5, 0) moves 3 px.
            Vector2 wallpaperMoveVector2 = SrcData.WallpaperMoveVector;
            double frame = elapsedGameTime.TotalSeconds * 60;
            wallpaperLocation.X += (float)(wallpaperMoveVector2.X * frame);
            wallpaperLocation.Y += (float)(wallpaperMoveVector2.Y * frame);

            // The wrap period defaults to the viewport size and is changed below by the arrange
            // type; none wraps at the texture's own size.
            int textureWidth = SrcData.WallpaperTexture.Width;
            int textureHeight = SrcData.WallpaperTexture.Height;
            int viewportWidth = acPlayerEngine.Viewport.Width;
            int viewportHeight = acPlayerEngine.Viewport.Height;
            switch (SrcData.WallpaperArrangeType)
            {
                case WallpaperArrangeType.none:
                    viewportWidth = textureWidth;
                    viewportHeight = textureHeight;
                    break;
                //オブジェクトの大きさ調整が必要な配置の場合
                case WallpaperArrangeType.outer:
                    {
                        float widthRate = (float)viewportWidth / textureWidth;
                        float heightRate = (float)viewportHeight / textureHeight;
                        if (widthRate < heightRate) viewportHeight += (int)(textureHeight * heightRate);
                        else viewportWidth += (int)(textureWidth * widthRate);
                    }
                    break;
            }
            // Subtracting or adding one period per call keeps the offset inside (-period, period)
            // as long as a single frame moves less than one period.
            if (viewportWidth <= wallpaperLocation.X)
                wallpaperLocation.X -= viewportWidth;
            else if (wallpaperLocation.X <= -viewportWidth)
                wallpaperLocation.X += viewportWidth;
            if (viewportHeight <= wallpaperLocation.Y)
                wallpaperLocation.Y -= viewportHeight;
            else if (wallpaperLocation.Y <= -viewportHeight)
                wallpaperLocation.Y += viewportHeight;
        }
        /// <summary>
        /// 分岐処理を行います
        /// </summary>
        public void UpdateBranch(ACPlayerEngine acPlayerEngine, TimeSpan elapsedGameTime)
        {
            // No condition is evaluated while a wipe is running, but canvasTime still advances
            // below.
            if (!acPlayerEngine.Wiper.Wipe)
            {
                foreach (CanvasBranchConditionObject canvasBranchConditionObject in canvasBranchConditionObjects)
                {
                    // Conditions see the time since the canvas started, before this frame's
                    // elapsed time is added.
                    canvasBranchConditionObject.Update(acPlayerEngine, canvasTime);
                    if (canvasBranchConditionObject.IsBranch)
                    {
                        // The first condition that branches wins and the rest are skipped for this
                        // frame.
                        acPlayerEngine.BranchCanvas(canvasBranchConditionObject.SrcData);
                        break;
                    }
                }
            }
            //分岐条件用に経過時間を格納する
            canvasTime += elapsedGameTime;
        }
        /// <summary>
        /// メニューの更新処理を行います
        /// </summary>
        /// <param name="acPlayerEngine">ACPlayer全体を統括している参照</param>
        /// <param name="elapsedGameTime">ゲーム時間</param>
        public void UpdateMenu(ACPlayerEngine acPlayerEngine, TimeSpan elapsedGameTime)
        {
            // Does nothing when the scene has no menu.
            if(MenuCanvasObject != null)MenuCanvasObject.Update(acPlayerEngine, elapsedGameTime);
        }
        /// <summary>
        /// Spriteや攻撃判定の更新を行います
        /// </summary>
        /// <param name="acPlayerEngine">ACPlayer全体を統括している参照</param>
        /// <param name="elapsedGameTime">ゲーム時間</param>
        public override void Update(ACPlayerEngine acPlayerEngine, TimeSpan elapsedGameTime)
        {
            //カメラの更新処理
            CameraGadgetLayoutObject.Update(acPlayerEngine, elapsedGameTime);
            // The menu is frozen during a wipe; the camera is still updated first so later steps
            // see this frame's camera.
            if (!acPlayerEngine.Wiper.Wipe) UpdateMenu(acPlayerEngine, elapsedGameTime);

            //カスタム更新
            if (CustomUpdateWallpaper == null)
            {
                //壁紙の移動はレイヤーの移動速度よりも先に更新しておく
                if (SrcData.WallpaperTexture != null) DefaultUpdateWallpaper(acPlayerEngine, elapsedGameTime);
            }
            else CustomUpdateWallpaper(this, elapsedGameTime);
                
            //CanvasLayerの更新処理
            if(CanvasLayerObjects != null)
                foreach (CanvasLayerObject canvasLayerObject in CanvasLayerObjects)
                {
                    // Layers update in index order, after the wallpaper and before the branch
                    // check.
                    canvasLayerObject.Update(acPlayerEngine, elapsedGameTime);
                }
            //分岐
            UpdateBranch(acPlayerEngine, elapsedGameTime);
        }
        /// <summary>
        /// プレイヤーあたり属性に関する更新を行います
        /// </summary>
        /// <param name="acPlayerEngine">ACPlayer全体を統括している参照</param>
        public override void UpdateCollision(ACPlayerEngine acPlayerEngine)
        {
            // Collision handling is left to each layer in index order.
            if (CanvasLayerObjects == null) return;
            foreach (CanvasLayerObject canvasLayerObject in CanvasLayerObjects)
            {
                canvasLayerObject.UpdateCollision(acPlayerEngine);
            }
        }
        /// <summary>
        /// 全てのレイヤーで並んでいるオブジェクトの位置調整を行います
        /// </summary>
        public override void AdjustLocation(ACPlayerEngine acPlayerEngine)
        {
            // The base adjustment runs before the layers are adjusted.
            base.AdjustLocation(acPlayerEngine);
            if (CanvasLayerObjects == null) return;
            foreach (CanvasLayerObject canvasLayerObject in CanvasLayerObjects)
            {
                canvasLayerObject.AdjustLocation(acPlayerEngine);
            }
        }
        /// <summary>
        /// 背景の壁紙を描画します
        /// <param name="sb">SpriteBatch描画クラス</param>
        /// </summary>
        private void DefaultDrawWallpaper(SpriteBatch sb)
        {
            // Builds one tile rectangle and a start point from the arrange type, then repeats that
            // tile across the device viewport.
            Rectangle drawRect = Rectangle.Empty;
            int startX = (int)wallpaperLocation.X;
            int startY = (int)wallpaperLocation.Y;
            int viewportWidth = sb.GraphicsDevice.Viewport.Width;
            int viewportHeight = sb.GraphicsDevice.Viewport.Height;
            int textureWidth = SrcData.WallpaperTexture.Width;
            int textureHeight = SrcData.WallpaperTexture.Height;
            switch (SrcData.WallpaperArrangeType)
            {
                // Centres the texture at natural size, e.g. viewport 800 and texture 600 adds 100
                // to startX; the tiling step stays the viewport size.
                case WallpaperArrangeType.center:
                    startX += (viewportWidth - textureWidth) / 2;
                    startY += (viewportHeight - textureHeight) / 2;
                    drawRect.Width = textureWidth;
                    drawRect.Height = textureHeight;
                    //本来なら果てしなく横に続く絵を繋げて、壁紙の幅がビューポートよりも小さかった場合は
                    //次の画像も連続して描画されないといけないが、処理速度と、中々無いことゆえに処理なしにする
                    break;
                // Stretches the texture to fill the viewport exactly, giving one tile per period.
                case WallpaperArrangeType.fit:
                    drawRect.Width = viewportWidth;
                    drawRect.Height = viewportHeight;
                    break;
                // Sets both the tile size and the tiling step to the texture size, so copies sit
                // edge to edge at natural size.
                case WallpaperArrangeType.none:
                    drawRect.Width = viewportWidth = textureWidth;
                    drawRect.Height = viewportHeight = textureHeight;
                    break;
                // Scales by the larger ratio so the texture covers the viewport, e.g. viewport
                // 800x600 and texture 400x400 give rates 2 and 1.5, a tile of 800x800 and startY
                // moved by (600 - 800) / 2 = -100.
                case WallpaperArrangeType.outer://内側の絵がはみ出るように配置する
                    {
                        float widthRate = (float)viewportWidth / textureWidth;
                        float heightRate = (float)viewportHeight / textureHeight;
                        if (widthRate > heightRate)
                        {
                            drawRect.Width = (int)(textureWidth * widthRate);
                            drawRect.Height = (int)(textureHeight * widthRate);
                            startY += (viewportHeight - drawRect.Height) / 2;
                        }
                        else
                        {
                            drawRect.Height = (int)(textureHeight * heightRate);
                            drawRect.Width = (int)(textureWidth * heightRate);
                            startX += (viewportWidth - drawRect.Width) / 2;
                        }
                    }
                    break;
            }
            //startXを修正
            while (0 < startX) startX -= viewportWidth;
            while (startX < -viewportWidth) startX += viewportWidth;
            //startYを修正
            while (0 < startY) startY -= viewportHeight;
            while (startY < -viewportHeight) startY += viewportHeight;
            // By now startX and startY lie in [-step, 0], so the first tile begins at or before
            // the top-left corner; the whole texture is used as the source.
            Rectangle sourceRect = new Rectangle(0, 0, SrcData.WallpaperTexture.Width, SrcData.WallpaperTexture.Height);
            // Advances by the tiling step, not the tile size, until the start passes the device
            // viewport's right or bottom edge.
            for (drawRect.Y = startY; drawRect.Y < sb.GraphicsDevice.Viewport.Height; drawRect.Y += viewportHeight)
            {
                for (drawRect.X = startX; drawRect.X < sb.GraphicsDevice.Viewport.Width;drawRect.X += viewportWidth)
                {
                    sb.Draw(SrcData.WallpaperTexture, drawRect, sourceRect, Color.White);
                }
            }
        }
        /// <summary>
        /// 全体の描画処理を行います
        /// </summary>
        public override void Draw(SpriteBatch sb, DrawParam drawParam)
        {
            // The first batch draws in screen space with no camera offset.
            sb.Begin();
            sb.GraphicsDevice.Clear(SrcData.BackGroundColor);
            if (CustomDrawWallpaper == null)
            {
                //壁紙の描画
                if (SrcData.WallpaperTexture != null) DefaultDrawWallpaper(sb);
            }
            else CustomDrawWallpaper(sb, this);
            //CanvasObjectGadgetの描画
            sb.End();
            if (CanvasLayerObjects == null) return;
            // Shifts world coordinates into screen space by the camera location; later steps reset
            // the offset themselves.
            drawParam.Offset -= CameraGadgetLayoutObject.Location;
            // Layers are drawn from last to first, so layer 0 appears on top; each layer gets its
            // own batch sorted front to back by depth within that layer.
            for (int i = CanvasLayerObjects.Length - 1; 0 <= i; i--)
            {
                sb.Begin(SpriteSortMode.FrontToBack, BlendState.AlphaBlend);
                CanvasLayerObjects[i].Draw(sb, drawParam);
                sb.End();
            }
            if (MenuCanvasObject!=null)
            {
                sb.Begin();
                // The menu is drawn in screen space above all layers.
                drawParam.Offset = Vector2.Zero;
                MenuCanvasObject.Draw(sb, drawParam);
                sb.End();
            }
            if (IsShowMessage)
            {
                // The message is drawn last, above the menu, also in screen space.
                sb.Begin();
                drawParam.Offset = Vector2.Zero;
                DrawMessage(sb, drawParam);
                sb.End();
            }
        }
        /// <summary>
        /// Fills the shared window layout for a new message; a null windowParts returns early,
        /// leaving the previous message and showMessage unchanged.
        /// </summary>
        public void SetMessage(Vector2 location, PartsData windowParts, TextItem textItem, Vector2 offset, Vector2 size)
        {
            if (windowParts == null) return;
            WindowLayoutData windowLayoutData = messagePartsLayoutObject.SrcData as WindowLayoutData;
            windowLayoutData.PartsData = windowParts;
            windowLayoutData.TextItem = textItem;
            windowLayoutData.Size = size;
            windowLayoutData.FontItem = windowParts.InfoData.FontItem;
            windowLayoutData.PositionType = windowParts.InfoData.PositionType;
            // The text area is the window size minus the part's insets, e.g. size 400x120 with
            // Left/Right 16 and Top/Bottom 8 gives (16, 8, 368, 104).
            windowLayoutData.TextRect = new Rectangle(windowParts.InfoData.Left, windowParts.InfoData.Top,
                (int)(size.X - (windowParts.InfoData.Left + windowParts.InfoData.Right)),
                (int)(size.Y - (windowParts.InfoData.Top + windowParts.InfoData.Bottom)));
            messagePartsLayoutObject.Show = true;
            // The world location becomes a screen position using the camera location at the time
            // of the call, so the window does not follow later camera moves.
            messagePartsLayoutObject.Location = location - CameraGadgetLayoutObject.Location + offset;
            // The window parts must have a status entry under key 0.
            messagePartsLayoutObject.StatusData = windowParts.StatusDataDic[0];
            showMessage = true;
        }
        /// <summary>
        /// Only hides the message; the layout data stays in place until the next SetMessage.
        /// </summary>
        public void CloseMessage()
        {
            showMessage = false;
        }
        public void DrawMessage(SpriteBatch sb, DrawParam drawParam)
        {
            // Draws whether or not a message is shown; Draw calls it only while IsShowMessage is
            // true.
            messagePartsLayoutObject.Draw(sb, drawParam);
        }
        /// <summary>
        /// 同じファミリーIDをもつものが完全に消えた場合はtrueを返却する
        /// </summary>
        /// <param name="srcObject">比較元のオブジェクト</param>
        /// <returns></returns>
        public bool IsFamilyTotalDestruction(AnimeGadgetLayoutObject srcObject)
        {
            // Looks through every layer's update list for another animated object with the same
            // FamilyId; srcObject is skipped by reference, and with no such object the result is
            // true.
            foreach (CanvasLayerObject canvasLayerObject in CanvasLayerObjects)
            {
                foreach (DrawObject updateObject in canvasLayerObject.UpdateObjectList)
                {
                    AnimeGadgetLayoutObject animeGadgetObject = updateObject as AnimeGadgetLayoutObject;
                    if (animeGadgetObject == null || animeGadgetObject == srcObject) continue;
                    if (animeGadgetObject.FamilyId == srcObject.FamilyId) return false;
                }
            }
            return true;
        }
        public bool IsCameraActive(Vector2 location, Vector2 size, Vector2 margin, Viewport viewport)
        {
            // Checks whether the object's box overlaps the camera's view widened by the margin on
            // every side; because each test uses a strict comparison, touching edges still count
            // as active.
            if (location.X + size.X < CameraGadgetLayoutObject.Location.X - margin.X)
                return false;
            if (location.Y + size.Y < CameraGadgetLayoutObject.Location.Y - margin.Y)
                return false;
            if (CameraGadgetLayoutObject.Location.X + viewport.Width + margin.X < location.X)
                return false;
            if (CameraGadgetLayoutObject.Location.Y + viewport.Height + margin.Y < location.Y)
                return false;
            return true;
        }
        public void RecycleAll(ACPlayerEngine acPlayerEngine)
        {
            // Hands recycling to each layer in index order.
            foreach (CanvasLayerObject canvasLayerObject in CanvasLayerObjects) canvasLayerObject.RecycleAll(acPlayerEngine);
        }
    }
}
