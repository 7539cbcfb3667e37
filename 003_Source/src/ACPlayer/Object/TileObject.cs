/*
 * Holds one tile's parameters and grid position and applies its triggered changes. The constructor
 * picks the parameter for a grid position, Initialize arms a countdown for time-triggered tiles,
 * and Update fires ChangeTile when the trigger switch is on or the countdown drops below zero.
 * TouchTile applies the tile's HP effect to the player and fires ChangeTile for touch-triggered
 * tiles. ChangeTile runs the tile's side effects, swaps in the follow-up parameter and position,
 * re-initializes, and adds or removes the tile from the layer's update list when its
 * self-triggering state flips.
 */
using System;
using ACTKoolData.PlugIn;
using Microsoft.Xna.Framework;

namespace ACPlayer.Object
{
    /// <summary>
    /// タイルオブジェクトクラス
    /// </summary>
    public class TileObject
    {
        /// <summary>
        /// タイルオブジェクトの位置
        /// </summary>
        private Vector2 location;
        private TileParam tileParam;
        public TileParam TileParam
        {
            get => this.tileParam;
            set => this.tileParam = value;
        }
        /// <summary>
        /// Remaining countdown for time-triggered tiles, set by Initialize from TriggerChangeTime
        /// in seconds and reduced by Update each frame.
        /// </summary>
        private TimeSpan time;
        private Point tilePos;
        public Point TilePos
        {
            get => this.tilePos;
            set => this.tilePos = value;
        }
        /// <summary>
        /// True when the tile can fire on its own, through a trigger switch or a timer; ChangeTile
        /// compares this value before and after a change to keep the layer's update list in step.
        /// </summary>
        public bool IsUpdate
        {
            get
            {
                if (null == this.TileParam)
                    return false;
                else
                    return null != this.TileParam.TriggerSwitchItem || this.TileParam.TriggerTime;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="tileData">タイルデータ</param>
        /// <param name="location">タイルオブジェクトの位置</param>
        public TileObject(TileData tileData, Point tilePos, Vector2 location)
        {
            // TileParams is indexed row first, so a TilePos of (3, 5) reads TileParams[5, 3].
            this.TileParam = tileData.TileParams[tilePos.Y, tilePos.X];
            this.TilePos = tilePos;
            this.location = location;
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Initialize(ACPlayerEngine acPlayerEngine)
        {
            // A TriggerChangeTime of 1.5 gives a 1500 ms countdown; a tile without TriggerTime
            // keeps whatever time value it already had.
            if (null == this.TileParam)
                return;

            //時間経過で発動するタイルの場合
            if (this.TileParam.TriggerTime)
                this.time = new TimeSpan(0, 0, 0, 0, (int)(this.TileParam.TriggerChangeTime * 1000.0f));
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="elapsedGameTime"></param>
        /// <param name="canvasLayerObject"></param>
        public void Update(ACPlayerEngine acPlayerEngine, CanvasLayerObject canvasLayerObject, TimeSpan elapsedGameTime)
        {
            if (null == this.TileParam)
                return;

            //スイッチオブジェクトでスイッチを入れていたら
            if (null != this.TileParam.TriggerSwitchItem)
            {
                if (this.TileParam.TriggerSwitchItem.On)
                {
                    this.ChangeTile(acPlayerEngine, canvasLayerObject);
                    // Returning here matters because ChangeTile has already replaced TileParam, so
                    // the timer step below would otherwise run against the new parameter in the
                    // same frame.
                    return;
                }
            }

            //時間経過の場合
            if (this.TileParam.TriggerTime)
            {
                //経過時間を減算
                this.time -= elapsedGameTime;

                //経過時間が0未満になったら
                if (0 > this.time.Ticks)
                    this.ChangeTile(acPlayerEngine, canvasLayerObject);
            }
        }

        /// <summary>
        /// Each optional effect runs only when configured; coin and score deltas are always added,
        /// so a zero value leaves them unchanged.
        /// </summary>
        private void ChangeTile(ACPlayerEngine acPlayerEngine, CanvasLayerObject canvasLayerObject)
        {
            // Captured before TileParam is swapped, so the update list is touched only when the
            // tile's self-triggering state actually changes.
            bool befIsUpdate = this.IsUpdate;   //変更前の更新対象有無

            //音が指定されていたら
            if (null != this.TileParam.PlaySEItem)
                acPlayerEngine.PlaySE(this.TileParam.PlaySEItem);

            //ギミック生成設定がされていたら
            if (null != this.TileParam.CreateGadgetData)
                canvasLayerObject.CreateGadget(acPlayerEngine, location, this.TileParam.CreateGadgetData, acPlayerEngine.NewFamilyId);

            //スイッチ変更が指定されていたら
            if (null != this.TileParam.ChangeSwitchItem)
                this.TileParam.ChangeSwitchItem.On = this.TileParam.ChangeOn;

            //メモリ変更が指定されていたら
            if (null != this.TileParam.ChangeMemoryItem)
                this.TileParam.ChangeMemoryItem.Value = this.TileParam.ChangeMemoryValue;

            //コインの増減値が指定されていたら
            acPlayerEngine.AddCoin += this.TileParam.AddCoin;

            //スコアの増減値が指定されていたら
            acPlayerEngine.AddScore += this.TileParam.AddScore;

            #region 再構成

            //タイル座標再設定
            this.TilePos = this.TileParam.ChangeTilePos;

            //タイルパラメータ再設定
            this.TileParam = this.TileParam.ChangeTileParam;

            //初期化
            this.Initialize(acPlayerEngine);

            //更新対象が有効だったら
            if (this.IsUpdate)
            {
                //更新対象でなかったら
                if (!befIsUpdate)
                    canvasLayerObject.AddUpdateTileObject(this);
            }
            else
            {
                //更新対象だったら
                if (befIsUpdate)
                    canvasLayerObject.RemoveUpdateTileObject(this);
            }
            #endregion
        }

        /// <summary>
        /// タイルタッチ
        /// </summary>
        public void TouchTile(ACPlayerEngine acPlayerEngine, CanvasLayerObject canvasLayerObject)
        {
            if (null == this.TileParam)
                return;

            //プレーヤーギミック情報
            PlayerAnimeGadgetLayoutObject gadgetLayoutObject = acPlayerEngine.PlayerGadgetLayoutObject;

            // Without a player gadget object no HP effect applies, though a touch trigger still
            // fires; a negative AddHP such as -2 becomes CalcDamage(2), while zero or positive is
            // added to the player's HP.
            if (null != gadgetLayoutObject)
            {
                //減算だったら
                if (0 > this.TileParam.AddHP)
                    //ギミック情報にダメージ加算
                    gadgetLayoutObject.CalcDamage(acPlayerEngine, -this.TileParam.AddHP);
                else
                    //プレーヤーHP加算
                    acPlayerEngine.AddPlayerHp += this.TileParam.AddHP;
            }

            //タッチでタイル変更
            if (this.TileParam.TriggerTouch)
                this.ChangeTile(acPlayerEngine, canvasLayerObject);
        }
    }
}
