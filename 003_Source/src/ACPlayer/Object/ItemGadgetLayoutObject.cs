/*
 * Runs an item pickup on a canvas layer. The item is either placed from ItemGadgetLayoutData or
 * spawned at a position from bare ItemData; a spawned item has a null SrcData and a ten-second
 * lifetime. Each frame UpdateCollision sets touchPlayer from an overlap test with the player
 * object, and the next Update passes the item to the player's AddItem and removes it when that
 * succeeds. Visibility follows the item's visible switch when one exists, and spawned items blink
 * faster as their lifetime runs low and are removed when it runs out.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ACTKoolData;
using ACTKoolData.Animation;
using ACTKoolData.Menu;
using ACTKoolData.PlugIn;

namespace ACPlayer.Object
{
    /// <summary>
    /// アイテム・ガジェット・レイアウト・オブジェクト
    /// </summary>
    class ItemGadgetLayoutObject : GadgetLayoutObject<ItemGadgetLayoutData>
    {
        /// <summary>
        /// アニメ情報データ
        /// </summary>
        public override AnimeInfoData AnimeInfoData
        {
            get { return itemData == null ? null : itemData.AnimeInfoData; }
        }

        /// <summary>
        /// アイテム・データ
        /// </summary>
        ItemData itemData;
        /// <summary>
        /// 生存時間
        /// </summary>
        TimeSpan lifeTime;
        /// <summary>
        /// 主人公に触れた
        /// </summary>
        bool touchPlayer;

        /// <summary>
        /// 最大生存時間 10秒
        /// </summary>
        static TimeSpan MaxLifeTime = new TimeSpan(0, 0, 10);
        /// <summary>
        /// The blink thresholds are fractions of the 10 s maximum: 5 s, 2.5 s and 1.25 s of
        /// remaining life.
        /// </summary>
        static TimeSpan BlinkTime1 = new TimeSpan(MaxLifeTime.Ticks / 2);
        static TimeSpan BlinkTime2 = new TimeSpan(MaxLifeTime.Ticks / 4);
        static TimeSpan BlinkTime3 = new TimeSpan(MaxLifeTime.Ticks / 8);

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="srcData">元データ</param>
        /// <param name="parent">親</param>
        public ItemGadgetLayoutObject(ItemGadgetLayoutData srcData, CanvasLayerObject parent)
            : base(srcData, parent)
        {
            // Placed items keep lifeTime at zero, so they never expire or blink.
            this.itemData = SrcData.ItemData;
        }

        /// <summary>
        /// コンストラクタ:アイテム元データ生成用
        /// </summary>
        /// <param name="location">配置場所</param>
        /// <param name="itemData">アイテム・データ</param>
        /// <param name="parent">親</param>
        public ItemGadgetLayoutObject(Vector2 location, ItemData itemData, CanvasLayerObject parent)
            : base(null, parent)
        {
            this.itemData = itemData;
            this.Location = location;

            // Only spawned items get a countdown, and Update relies on their null SrcData to
            // decide whether to count down.
            this.lifeTime = MaxLifeTime;
        }

        public override void Initialize(ACPlayerEngine acPlayerEngine)
        {
            base.Initialize(acPlayerEngine);

            if (itemData == null)
                return;

            //ステータス・データを初期化
            StatusData = itemData.StatusDataDic[(byte)StatusType.Wait];
            //表示品
            Show = this.itemData.InfoData.VisibleSwitchItem == null ? true : this.itemData.InfoData.VisibleSwitchItem.On;
        }

        public override void Update(ACPlayerEngine acPlayerEngine, TimeSpan elapsedGameTime)
        {
            // A hidden item polls its visible switch each frame and does nothing else, so it
            // neither animates, ages nor gets picked up until the switch turns on.
            if (!Show)
            {
                if (this.itemData.InfoData.VisibleSwitchItem != null)
                    Show = this.itemData.InfoData.VisibleSwitchItem.On;
                if (!Show)
                    return;
            }

            base.Update(acPlayerEngine, elapsedGameTime);

            if (SrcData == null)
            {
                // The item is removed once remaining time drops below zero; e.g. a spawned item is
                // removed on the first frame after 10 s of visible updates have passed.
                lifeTime -= elapsedGameTime;
                if (lifeTime < TimeSpan.Zero)
                {
                    Remove();
                    return;
                }
            }

            // touchPlayer holds the result of the last UpdateCollision. If AddItem returns false,
            // the item stays and pickup is retried on each later frame while the touch lasts.
            if (!touchPlayer)
                return;

            //主人公の持ち物に入る
            if (acPlayerEngine.PlayerGadgetLayoutObject.AddItem(acPlayerEngine, itemData))
                Remove();
        }

        /// <summary>
        /// 衝突判定
        /// </summary>
        /// <param name="acPlayerEngine">アヴギラス・プレイヤー・エンジン</param>
        public override void UpdateCollision(ACPlayerEngine acPlayerEngine)
        {
            if (!Show)
                return;

            PlayerAnimeGadgetLayoutObject playerLayoutObj = acPlayerEngine.PlayerGadgetLayoutObject;
            // Only a player on the same parent layer can pick the item up.
            if (playerLayoutObj == null || playerLayoutObj.ParentLayer != ParentLayer)
                return;

            Vector4 dstRect = GetCollisionRect(FrameData.GadgetCollision);
            // A collision rectangle with a zero Z or W component is treated as having no area, and
            // the test is skipped.
            if (dstRect.Z == 0 || dstRect.W == 0)
                return;

            // The flag is cleared only after the item's own rectangle proved usable; if the
            // player's rectangle is empty, the item then counts as untouched.
            touchPlayer = false;

            Vector4 srcRect = playerLayoutObj.GetCollisionRect(playerLayoutObj.FrameData.GadgetCollision);
            if (srcRect.Z == 0 || srcRect.W == 0)
                return;

            touchPlayer = CheckCollision(dstRect, srcRect) != WallStyle.None;
        }

        /// <summary>
        /// 描画
        /// </summary>
        /// <param name="sb">スプライト・バッチ</param>
        /// <param name="drawParam">描画パラメータ</param>
        public override void Draw(SpriteBatch sb, DrawParam drawParam)
        {
            if (StatusData == null)
                return;

            // Blinking applies only while remaining life is positive; placed items, whose lifeTime
            // is zero, always draw.
            if (lifeTime > TimeSpan.Zero)
            {
                long lifeTimeTick = lifeTime.Ticks;
                int blinkOn;
                int blinkOff;
                // Below 5 s left, the pattern is 16 shown and 8 hidden steps; below 2.5 s it is 8
                // and 4; below 1.25 s it is 4 and 2.
                if (lifeTimeTick < BlinkTime1.Ticks)
                {
                    if (lifeTimeTick < BlinkTime3.Ticks)
                    {
                        blinkOn = 4;
                        blinkOff = 2;
                    }
                    else if (lifeTimeTick < BlinkTime2.Ticks)
                    {
                        blinkOn = 8;
                        blinkOff = 4;
                    }
                    else
                    {
                        blinkOn = 16;
                        blinkOff = 8;
                    }

                    // Time is counted in sixtieths of a second, and the first blinkOff steps of
                    // each cycle are skipped. For example, 2 s left gives 120 % 12 = 0, which is
                    // under 4, so nothing is drawn; 3 s left gives 180 % 24 = 12, which is not
                    // under 8, so the item draws.
                    if ((int)(lifeTime.TotalSeconds * 60) % (blinkOn + blinkOff) < blinkOff)
                        return;
                }
            }
            //描画パラメータ
            DrawParam objectDrawParam = ProjectData.ObjectDrawParam;
            // The caller's draw parameters are copied onto ProjectData.ObjectDrawParam before the
            // item's Location and DrawBaseOffset are added to the offset.
            if (drawParam != null)
                drawParam.CopyTo(objectDrawParam);
            objectDrawParam.Offset += Location + DrawBaseOffset;
            // Layer depth comes from the caller's offset (zero when there are no draw parameters)
            // and the viewport height.
            itemData.Draw(sb, StatusData, FrameIndex, FrameTime, objectDrawParam, CalcLayerDepth(drawParam == null ? Vector2.Zero : drawParam.Offset, sb.GraphicsDevice.Viewport.Height));
        }
    }
}
