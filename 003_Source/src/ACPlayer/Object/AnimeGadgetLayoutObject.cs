using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using ACTKoolData;
using ACTKoolData.PlugIn;
using ACTKoolData.PlugIn.AnimeGadgetParam;
using ACTKoolData.Material;
using ACTKoolData.Animation;

namespace ACPlayer.Object
{
    /// <summary>
    /// アニメゲームレイアウト オブジェクト
    /// </summary>
    public abstract class AnimeGadgetLayoutObject : GadgetLayoutObject<AnimeGadgetLayoutData>
    {
        /// <summary>
        /// 過去データ数
        /// </summary>
        private static int MaxHistory = 64;

        /// <summary>
        /// 攻撃回数
        /// </summary>
        private static int MaxAttackCount = 3;

        /// <summary>
        /// アクションプログラム分岐条件オブジェクト数
        /// </summary>
        private int actionProgramBranchConditionCnt;

        /// <summary>
        /// アクションプログラム経過時間
        /// </summary>
        private TimeSpan actionProgramTime;

        /// <summary>
        /// アクションプログラムデータ
        /// </summary>
        private ActionProgramData actionProgramData;

        /// <summary>
        /// 加速度
        /// </summary>
        private float addPower;

        /// <summary>
        /// 加速ベクトル
        /// </summary>
        private Vector2 addVec;

        /// <summary>
        /// 更新履歴IDX
        /// </summary>
        private int updateHistoryIdx;

        /// <summary>
        /// 残像オブジェクト
        /// </summary>
        private AfterImageAnimeLayoutObject afterImageObject;

        /// <summary>
        /// 初期化アクションプログラムデータ
        /// </summary>
        protected ActionProgramData initActionProgramData;

        /// <summary>
        /// 現在進行方向
        /// </summary>
        private DirType nowMoveDir;

        /// <summary>
        /// アクションプログラム分岐条件オブジェクトリスト
        /// </summary>
        protected ActionProgramBranchConditionObject[] actionProgramBranchConditionObjects;

        /// <summary>
        /// アニメ行動データ
        /// </summary>
        private AnimeActionData animeActionData;

        /// <summary>
        /// 点滅時間
        /// </summary>
        protected TimeSpan blinkTime = TimeSpan.Zero;

        /// <summary>
        /// 攻撃データリスト
        /// </summary>
        private List<AttackData> attackDataList = new List<AttackData>(MaxAttackCount);

        /// <summary>
        /// 攻撃当たり判定
        /// </summary>
        protected BoundingBox attackBoundingBox = new BoundingBox();

        /// <summary>
        /// 防御当たり判定
        /// </summary>
        protected BoundingBox defenseBoundingBox = new BoundingBox();


        // ------------------------------
        // 派生クラスで実装
        // ------------------------------
        /// <summary>
        /// タイルのタッチ判定を使うかどうか
        /// </summary>
        protected abstract bool UseTouchTile
        {
            // UpdateTileCollision reads this for each tile that CheckCollision reports as
            // touching. When it is true, TouchTile is called on that tile before the tile's wall
            // style is compared with the contact direction, so the touch fires even on tiles that
            // do not block in that direction.
            get;
        }

        /// <summary>
        /// 残像数
        /// </summary>
        protected abstract int AfterImageCount
        {
            // Each active frame, AdjustAfterImage copies this into DrawAfterImageCount and clamps
            // it to MaxHistory (64). For the player object, CreateOptionBullet also uses it as the
            // number of extra option bullets made for each bullet.
            get;
        }

        /// <summary>
        /// ステータスパラメータを初期化する
        /// </summary>
        protected abstract void InitializeStatusParam(ACPlayerEngine acPlayerEngine);

        /// <summary>
        /// ゲームイベントの更新
        /// </summary>
        protected abstract void UpdateGadget(ACPlayerEngine acPlayerEngine, TimeSpan elapsedGameTime);

        /// <summary>
        /// 移動速度の割合
        /// </summary>
        protected abstract float MoveSpeedPercent
        {
            // Percentage applied in UpdateMove: speed is multiplied by this / 100 before the
            // horizontal and vertical vector is scaled, so 50 halves movement and 100 leaves it
            // unchanged; the gravity term is scaled separately.
            get;
        }

        /// <summary>
        /// ジャンプ移動速度
        /// </summary>
        protected abstract float MoveJumpSpeed
        {
            // UpdateMove multiplies the value returned by CalcGravity by this before adding it to
            // the vertical movement, so it sets how strongly jumping and falling move the object
            // per frame.
            get;
        }

        /// <summary>
        /// ステータスパラメータを取得する
        /// </summary>
        public abstract float GetStatusParam(StatusParamType statusParamType);

        /// <summary>
        /// ステータスパラメータを設定する
        /// </summary>
        public abstract void SetStatusParam(StatusParamType statusParamType, float param);


        // ------------------------------
        // 親オブジェクト
        // ------------------------------
        /// <summary>
        /// 親アニメゲームイベント(最上位)
        /// </summary>
        protected AnimeGadgetLayoutObject topParentAnimeGadgetLayoutObject;

        /// <summary>
        /// 親アニメゲームイベント
        /// </summary>
        protected AnimeGadgetLayoutObject parentAnimeGadgetLayoutObject;


        // ------------------------------
        // ファミリ
        // ------------------------------
        /// <summary>
        /// ファミリID
        /// </summary>
        private uint familyId;

        /// <summary>
        /// ファミリID
        /// </summary>
        public uint FamilyId
        {
            // Objects with equal family IDs never block each other in CheckObjectCollision, Bomb
            // objects skip same-family attack targets, and Initialize(ACPlayerEngine) compares
            // this with the player's ID to set PlayerGroup. Children, explosions and spawned
            // gadgets receive the creator's ID.
            get
            {
                return this.familyId;
            }

            set
            {
                this.familyId = value;
            }
        }


        // ------------------------------
        // パラメータ
        // ------------------------------
        /// <summary>
        /// 基準回転
        /// </summary>
        protected float baseRotate = 0.0f;

        /// <summary>
        /// 基準拡大率
        /// </summary>
        protected Vector2 baseScale = Vector2.One;

        /// <summary>
        /// 進行方向ベクトル
        /// </summary>
        protected Vector2 MoveVec = Vector2.Zero;

        /// <summary>
        /// ジャンプ速度
        /// </summary>
        protected float jumpSpeed = 0.0f;


        // ------------------------------
        // 状態
        // ------------------------------
        /// <summary>
        /// プレイヤーグループフラグ
        /// </summary>
        private bool playerGroup;

        /// <summary>
        /// プレイヤーグループフラグ
        /// </summary>
        public bool PlayerGroup
        {
            // Set in Initialize(ACPlayerEngine) to true when FamilyId matches the player's. It
            // picks which layer list the attack and object collision passes scan, makes
            // GetTargetEnemy skip this object as a target, and lets UpdateAttack create option
            // bullets.
            get
            {
                return this.playerGroup;
            }

            set
            {
                this.playerGroup = value;
            }
        }

        /// <summary>
        /// アニメゲームイベントデータ
        /// </summary>
        private AnimeGadgetData animeGadgetData;

        /// <summary>
        /// アニメゲームイベントデータ
        /// </summary>
        public AnimeGadgetData AnimeGadgetData
        {
            // Filled from SrcData.AnimeGadgetData by the data Initialize. Most logic reads its
            // MoveParam, ShotParam, CreateParam and DestroyParam without a null check, so it has
            // to be set before Initialize(ACPlayerEngine), Update or any movement code runs.
            get
            {
                return this.animeGadgetData;
            }

            set
            {
                this.animeGadgetData = value;
            }
        }

        /// <summary>
        /// 現在進行方向
        /// </summary>
        public DirType MoveDir
        {
            get
            {
                return this.nowMoveDir;
            }

            // Writes the field and then pushes the same value down the whole child tree, because
            // each child's setter repeats the loop. Empty child slots are skipped. The direct
            // field writes in Initialize bypass this propagation.
            set
            {
                this.nowMoveDir = value;

                // 子オブジェクト
                if (this.ChildAnimeGadgetLayoutObjects != null)
                {
                    foreach (AnimeGadgetLayoutObject child in this.ChildAnimeGadgetLayoutObjects)
                    {
                        // Recursion depth follows the connect tree; a child with no children stops
                        // at the null check on its own array.
                        if (child != null) child.MoveDir = value;
                    }
                }
            }
        }

        /// <summary>
        /// フェイスの向き
        /// </summary>
        private FaceDirType faceDir = FaceDirType.None;

        /// <summary>
        /// フェイスの向き
        /// </summary>
        public FaceDirType FaceDir
        {
            get
            {
                return this.faceDir;
            }

            // Stores the facing and uses its numeric value as an index into
            // AnimeActionData.AnimeStatusDataList to pick the animation status. The value is then
            // pushed recursively to every child, and each child picks its own status the same way.
            set
            {
                this.faceDir = value;

                // 向き
                int dir = (int)this.FaceDir;
                // A negative enum value is treated as index 0, so the first status in the list is
                // used.
                if (dir < 0) dir = 0;
                // If the index is past the end of the list, or no action data is set, StatusData
                // is left unchanged. For example, with a two-entry list a facing value of 3 keeps
                // the current status, but the value is still stored and passed to the children.
                if (this.AnimeActionData != null && dir < this.AnimeActionData.AnimeStatusDataList.Count)
                {
                    this.StatusData = this.AnimeActionData.AnimeStatusDataList[dir];
                }

                // 子オブジェクト
                if (this.ChildAnimeGadgetLayoutObjects != null)
                {
                    foreach (AnimeGadgetLayoutObject child in this.ChildAnimeGadgetLayoutObjects)
                    {
                        if (child != null) child.FaceDir = value;
                    }
                }
            }
        }

        /// <summary>
        /// 壁にぶつかっているかフラグ
        /// </summary>
        private bool hitWall = false;

        /// <summary>
        /// 壁にぶつかっているかフラグ
        /// </summary>
        public bool HitWall
        {
            // Set by UpdateTileCollision when a tile blocks movement (under Gravity only left or
            // right contact counts), then cleared at the end of each active Update.
            get
            {
                return this.hitWall;
            }

            set
            {
                this.hitWall = value;
            }
        }

        /// <summary>
        /// 落下中頂点フラグ取得
        /// </summary>
        public bool PeakJump
        {
            // JumpVec is negative while rising, because a jump starts it at -JumpPower * jumpSpeed
            // and gravity adds to it. This returns true once it reaches zero or above, that is, at
            // the top of the arc or while falling or standing.
            get
            {
                return 0f <= this.JumpVec;
            }
        }

        /// <summary>
        /// 地面にいるかフラグ
        /// </summary>
        private bool floor;

        /// <summary>
        /// 地面にいるかフラグ
        /// </summary>
        public bool Floor
        {
            // Set to true by UpdateTileCollision when a Top-side tile contact happens while
            // JumpVec is not negative (landing). Cleared at the end of each active Update, so it
            // reflects only the latest collision pass.
            get
            {
                return this.floor;
            }

            set
            {
                this.floor = value;
            }
        }

        /// <summary>
        /// 壁の存在フラグ
        /// </summary>
        private bool existWall = false;

        /// <summary>
        /// 壁の存在フラグ
        /// </summary>
        public bool ExistWall
        {
            // Written by CheckNextStepTileHit from a probe one movement step ahead: under Gravity
            // it means a left or right wall is ahead, otherwise any contact. It keeps its previous
            // value on frames where the object did not move, and is cleared at the end of each
            // active Update.
            get
            {
                return this.existWall;
            }

            set
            {
                this.existWall = value;
            }
        }

        /// <summary>
        /// 次の穴の存在フラグ
        /// </summary>
        private bool nextHole = false;

        /// <summary>
        /// 次の穴の存在フラグ
        /// </summary>
        public bool NextHole
        {
            // Only written under Gravity: true when the object is on the floor but the
            // one-step-ahead probe found no Top contact, that is, no ground under the next
            // position.
            get
            {
                return this.nextHole;
            }

            set
            {
                this.nextHole = value;
            }
        }

        /// <summary>
        /// オブジェクトと衝突したフラグ
        /// </summary>
        private bool hitObject = false;

        /// <summary>
        /// オブジェクトと衝突したフラグ
        /// </summary>
        public bool HitObject
        {
            // Set on both objects by HitGadget and on the attacker by AttackGadget when its attack
            // lands; cleared at the end of each active Update.
            get
            {
                return this.hitObject;
            }

            set
            {
                this.hitObject = value;
            }
        }

        /// <summary>
        /// 踏まれたフラグ
        /// </summary>
        private bool step = false;

        /// <summary>
        /// 踏まれたフラグ
        /// </summary>
        public bool Step
        {
            // Within this class it is only reset, in Initialize and at the end of Update; the
            // setter is public.
            get
            {
                return this.step;
            }

            set
            {
                this.step = value;
            }
        }

        /// <summary>
        /// ダメージを受けるフラグ
        /// </summary>
        private bool damage = false;

        /// <summary>
        /// ダメージを受けるフラグ
        /// </summary>
        public bool Damage
        {
            // Set by CalcDamage() when neither blinking nor NoDamage blocks it, and cleared at the
            // end of each active Update, so it marks a hit taken during the current collision
            // pass.
            get
            {
                return this.damage;
            }

            set
            {
                this.damage = value;
            }
        }

        /// <summary>
        /// ロックオンされている
        /// </summary>
        private bool lockOn = false;

        /// <summary>
        /// ロックオンされている
        /// </summary>
        public bool LockOn
        {
            // Set on a touched object by HitGadget when the toucher has SetLockOn. GetTargetEnemy
            // with lockon true accepts only objects with this flag.
            get
            {
                return this.lockOn;
            }

            set
            {
                this.lockOn = value;
            }
        }

        /// <summary>
        /// 味方プレイヤーに衝突したフラグ
        /// </summary>
        private bool hitPlayer = false;

        /// <summary>
        /// 味方プレイヤーに衝突したフラグ
        /// </summary>
        public bool HitPlayer
        {
            // Set when an attack or a body contact hits the object that
            // acPlayerEngine.PlayerGadgetLayoutObject refers to; cleared at the end of each active
            // Update.
            get
            {
                return this.hitPlayer;
            }

            set
            {
                this.hitPlayer = value;
            }
        }

        /// <summary>
        /// 当たり判定を発生させないフラグ
        /// </summary>
        private bool hitSkip;

        /// <summary>
        /// 当たり判定を発生させないフラグ
        /// </summary>
        public bool HitSkip
        {
            // While true, UpdateCollision, AdjustLocation, UpdateLinkCollision and the checks
            // other objects make against this one all skip it. Initialize(ACPlayerEngine) sets it,
            // and only an active Update that reaches its end clears it, so a fresh or inactive
            // object takes part in no collisions.
            get
            {
                return this.hitSkip;
            }

            protected set
            {
                this.hitSkip = value;
            }
        }

        /// <summary>
        /// 壁に取りついているフラグ
        /// </summary>
        private bool climb;

        /// <summary>
        /// 壁に取りついているフラグ
        /// </summary>
        public bool Climb
        {
            // The setter is protected; within this class the flag is only reset, by the data
            // Initialize.
            get
            {
                return this.climb;
            }

            protected set
            {
                this.climb = value;
            }
        }

        /// <summary>
        /// 無敵フラグ
        /// </summary>
        private bool noDamage;

        /// <summary>
        /// 無敵フラグ
        /// </summary>
        public bool NoDamage
        {
            // When true, CalcDamage() refuses damage, AttackGadget sends the damage back to the
            // attacker, HitGadget damages whatever touches this object, and CheckObjectCollision
            // runs contact tests even if neither side has CheckHitObject.
            get
            {
                return this.noDamage;
            }

            protected set
            {
                this.noDamage = value;
            }
        }
        
        /// <summary>
        /// HPコピーフラグ
        /// </summary>
        private bool copyHP;

        /// <summary>
        /// HPコピーフラグ
        /// </summary>
        public bool CopyHP
        {
            // Set for a root object once it takes the CopyMy system switch. From then on, each
            // active Update copies this object's Life status into the MyHP memory.
            get
            {
                return this.copyHP;
            }

            protected set
            {
                this.copyHP = value;
            }
        }

        /// <summary>
        /// 落下中
        /// </summary>
        private bool fall;

        /// <summary>
        /// 落下中
        /// </summary>
        public bool Fall
        {
            // Set by UpdateTileCollision on a Bottom-side (head) contact and by the
            // Top2D/Hierarchy branch of CalcGravity when a jump ends; cleared on landing.
            get
            {
                return this.fall;
            }

            protected set
            {
                this.fall = value;
            }
        }

        /// <summary>
        /// HPがなくなるフラグ
        /// </summary>
        private bool zeroHP;

        /// <summary>
        /// HPがなくなるフラグ
        /// </summary>
        public bool ZeroHP
        {
            // The setter is protected; within this class the flag is only reset, by the data
            // Initialize.
            get
            {
                return this.zeroHP;
            }

            protected set
            {
                this.zeroHP = value;
            }
        }

        /// <summary>
        /// ジャンプ中
        /// </summary>
        private bool jump;

        /// <summary>
        /// ジャンプ中
        /// </summary>
        public bool Jump
        {
            // Set by SetActionProgramData when the program starts a jump; cleared on landing in
            // UpdateTileCollision and by CalcGravity. Outside the Gravity plug-in,
            // UpdateTileCollision skips tile checks while this is true.
            get
            {
                return this.jump;
            }

            protected set
            {
                this.jump = value;
            }
        }

        /// <summary>
        /// アクティブ中フラグ
        /// </summary>
        private bool active;

        /// <summary>
        /// アクティブ中フラグ
        /// </summary>
        public bool Active
        {
            // Initialized from CreateParam.AlwaysActivity. While false, Update skips history
            // recording, base.Update, blink decay, box rebuilding and flag clearing, although
            // UpdateGadget, the after-image and the children still update.
            get
            {
                return this.active;
            }

            protected set
            {
                this.active = value;
            }
        }

        /// <summary>
        /// 送り中フラグ
        /// </summary>
        private bool talk;

        /// <summary>
        /// 送り中フラグ
        /// </summary>
        public bool Talk
        {
            // Cleared at the start of every SetActionProgramData call and set again only when the
            // new program has ShowMessage.
            get
            {
                return this.talk;
            }

            protected set
            {
                this.talk = value;
            }
        }

        /// <summary>
        /// 消失フラグ
        /// </summary>
        private bool death = false;

        /// <summary>
        /// 消失フラグ
        /// </summary>
        public bool Death
        {
            // Set when an action program has Destroy. Once it or Release is true, Update returns
            // before the CopyHP handling and before the contact flags are cleared.
            get
            {
                return this.death;
            }

            protected set
            {
                this.death = value;
            }
        }

        /// <summary>
        /// 削除フラグ
        /// </summary>
        private bool release = false;

        /// <summary>
        /// 削除フラグ
        /// </summary>
        public bool Release
        {
            // Within this class it is only reset, by the data Initialize; Update stops early while
            // it is true.
            get
            {
                return this.release;
            }

            protected set
            {
                this.release = value;
            }
        }

        /// <summary>
        /// 再起動フラグ
        /// </summary>
        private bool restart;

        /// <summary>
        /// 再起動フラグ
        /// </summary>
        public bool Restart
        {
            // The setter is protected; within this class the flag is only reset, by the data
            // Initialize.
            get
            {
                return this.restart;
            }

            protected set
            {
                this.restart = value;
            }
        }


        /// <summary>
        /// プレイヤー判定設定フラグ
        /// </summary>
        private bool setLockOn;

        /// <summary>
        /// プレイヤー判定設定フラグ
        /// </summary>
        public bool SetLockOn
        {
            // Set by an action program with TouchLockOn. While true, HitGadget marks touched
            // objects as LockOn, and CheckObjectCollision tests contacts even without
            // CheckHitObject.
            get
            {
                return this.setLockOn;
            }

            protected set
            {
                this.setLockOn = value;
            }
        }

        /// <summary>
        /// バグ判定になる爆発フラグ
        /// </summary>
        protected virtual bool Bomb
        {
            // Returns false here. When a subclass returns true, UpdateAttackCollision scans every
            // object on the layer instead of one group, and CheckAttackCollision skips targets of
            // the same family.
            get
            {
                return false;
            }
        }

        /// <summary>
        /// 点滅中フラグ
        /// </summary>
        protected bool IsBlinkTime
        {
            get
            {
                // blinkTime is counted down by Update and clamped at zero, so this is true from
                // SetBlinkTime until the time runs out. CalcDamage() refuses damage during that
                // window.
                return this.blinkTime > TimeSpan.Zero;
            }
        }

        /// <summary>
        /// 描画中フラグ
        /// </summary>
        private bool IsDraw
        {
            get
            {
                // Blinking hides the sprite only when the creation parameters allow it; otherwise
                // the object is always drawn.
                if (this.IsBlinkTime && !this.SrcData.AnimeGadgetData.CreateParam.DamageBlinkOff)
                {
                    // The remaining time is converted to 1/60-second ticks; the sprite shows for 4
                    // of every 6 ticks. Examples: 0.05 s gives 3 (shown), 0.075 s gives 4
                    // (hidden), 0.09 s gives 5 (hidden), 0.1 s gives 6 % 6 = 0 (shown).
                    return ((int)(this.blinkTime.TotalSeconds * 60f) % 6) < 4;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// アクションプログラムデータ
        /// </summary>
        public ActionProgramData ActionProgramData
        {
            get
            {
                return this.actionProgramData;
            }

            // Besides storing the program, this keeps AnimeActionData in sync, which also resizes
            // both bounding boxes and can re-skin the children.
            set
            {
                this.actionProgramData = value;

                // アニメ情報が変更されたかチェック
                if (this.actionProgramData == null)
                {
                    // A null program also drops the animation, which sets the box pattern sizes to
                    // zero; Draw and the collision checks then return early.
                    this.AnimeActionData = null;
                }
                else
                {
                    // Reference comparison: when consecutive programs share the same animation
                    // object, the children keep the animations they have.
                    if (this.AnimeActionData != this.actionProgramData.AnimeActionData)
                    {
                        this.AnimeActionData = this.actionProgramData.AnimeActionData;

                        // 子オブジェクトにアニメを設定
                        this.ChangeChildAnimeActionData(this.AnimeActionData.Index);
                    }
                }
            }
        }

        /// <summary>
        /// アニメ行動データを取得
        /// </summary>
        public AnimeActionData AnimeActionData
        {
            get
            {
                return this.animeActionData;
            }

            // Every write copies the animation's pattern size into both bounding boxes, so it also
            // updates the pattern sizes that the boxes store.
            set
            {
                this.animeActionData = value;

                // A missing animation or missing info data zeroes both boxes' pattern sizes.
                if (this.animeActionData == null || this.animeActionData.AnimeInfoData == null)
                {
                    this.attackBoundingBox.PatternWidth = 0;
                    this.attackBoundingBox.PatternHeight = 0;
                    this.defenseBoundingBox.PatternWidth = 0;
                    this.defenseBoundingBox.PatternHeight = 0;
                }
                else
                {
                    this.attackBoundingBox.PatternWidth = this.animeActionData.AnimeInfoData.PatternWidth;
                    this.attackBoundingBox.PatternHeight = this.animeActionData.AnimeInfoData.PatternHeight;
                    this.defenseBoundingBox.PatternWidth = this.animeActionData.AnimeInfoData.PatternWidth;
                    this.defenseBoundingBox.PatternHeight = this.animeActionData.AnimeInfoData.PatternHeight;
                }
            }
        }

        /// <summary>
        /// 子アニメゲームイベント
        /// </summary>
        private AnimeGadgetLayoutObject[] childAnimeGadgetLayoutObjects;

        /// <summary>
        /// 子アニメゲームイベント
        /// </summary>
        public AnimeGadgetLayoutObject[] ChildAnimeGadgetLayoutObjects
        {
            // Indexed by connect number, not packed: slot i is the child attached at connect point
            // i, and empty slots hold null. Initialize(ACPlayerEngine) makes the array exactly
            // ProjectData.MaxConnect long.
            get
            {
                return this.childAnimeGadgetLayoutObjects;
            }

            protected set
            {
                this.childAnimeGadgetLayoutObjects = value;
            }
        }


        // ------------------------------
        // 座標
        // ------------------------------
        /// <summary>
        /// 基準座標
        /// </summary>
        private Vector2 baseLocation;

        /// <summary>
        /// 基準座標
        /// </summary>
        public Vector2 BaseLocation
        {
            // The parent's UpdateChild writes this each frame with the connect point transformed
            // by the parent's current frame. It is the only writer besides Initialize, which sets
            // it to zero.
            get
            {
                return this.baseLocation;
            }

            private set
            {
                this.baseLocation = value;
            }
        }
        /// <summary>
        /// 当たり判定用の座標
        /// </summary>
        public override Vector2 CollisionLocation
        {
            // For a root object this is just Location.
            get
            {
                Vector2 retLocation = this.Location;

                // Children add the offset their parent computed. They are created at location zero
                // by CreateNewGadgetConnectChild, so their collision position is the parent's
                // connect point plus whatever their own Location has moved.
                if (this.parentAnimeGadgetLayoutObject != null) retLocation += this.BaseLocation;

                return retLocation;
            }
        }

        /// <summary>
        /// ジャンプベクトル
        /// </summary>
        private float jumpVec;

        /// <summary>
        /// 落下ベクトル取得
        /// </summary>
        protected float JumpVec
        {
            // Vertical velocity for jumping and falling, negative when rising. CalcGravity
            // advances it and clamps it to one tile height minus one, and tile landings reset it
            // to zero.
            get
            {
                return this.jumpVec;
            }

            set
            {
                this.jumpVec = value;
            }
        }

        /// <summary>
        /// 移動速度
        /// </summary>
        private float moveSpeedValue = 0f;

        /// <summary>
        /// 移動速度
        /// </summary>
        protected float moveSpeed
        {
            // Holds ActionProgramData.MoveSpeed / 100, so a program speed of 150 gives 1.5.
            // UpdateMove remembers the last nonzero value in addPower for coasting.
            get
            {
                return this.moveSpeedValue;
            }

            set
            {
                this.moveSpeedValue = value;
            }
        }

        /// <summary>
        /// 移動座標
        /// </summary>
        private Vector2 moveLocation;

        /// <summary>
        /// 移動座標
        /// </summary>
        public override Vector2 MoveLocation
        {
            // Without a course this is the last step that Move applied. It feeds the after-image
            // history test, the tile-probe direction, the next-step probe and the object collision
            // approach vector.
            get
            {
                // 衝突したらstopLocation
                if (this.CourseGadgetData == null) return this.moveLocation;
                else return base.MoveLocation;
            }
        }

        /// <summary>
        /// アニメ情報データ
        /// </summary>
        public override AnimeInfoData AnimeInfoData
        {
            get
            {
                // Null whenever no animation is selected, which makes every collision routine
                // return early.
                if (this.AnimeActionData == null) return null;

                return this.AnimeActionData.AnimeInfoData;
            }
        }


        // ------------------------------
        // 残像
        // ------------------------------
        /// <summary>
        /// 残像表示数
        /// </summary>
        private int drawAfterImageCount = 0;

        /// <summary>
        /// 残像表示数
        /// </summary>
        protected int DrawAfterImageCount
        {
            // Clamped to 0..MaxHistory by AdjustAfterImage. Draw, GetAfterImageLocation and
            // CreateBullet's option path all use it to walk back through the history ring.
            get
            {
                return this.drawAfterImageCount;
            }

            set
            {
                this.drawAfterImageCount = value;
            }
        }

        /// <summary>
        /// 固定残像フラグ
        /// </summary>
        protected virtual bool IsFixedAfterImage
        {
            // When true, Update writes history only on frames with nonzero movement, so standing
            // still neither advances the ring nor moves the trail.
            get
            {
                return this.AnimeGadgetData.CreateParam.FixedAfterImage;
            }
        }


        // ------------------------------
        // 子オブジェクトデータ
        // ------------------------------
        /// <summary>
        /// 履歴データ
        /// </summary>
        private AfterImageHistoryData[] historyDatas;

        /// <summary>
        /// 履歴データ
        /// </summary>
        public AfterImageHistoryData[] HistoryDatas
        {
            // Ring buffer of MaxHistory (64) positions, written at updateHistoryIdx. That index
            // then points at the oldest entry, which is the next one to be overwritten.
            get
            {
                return this.historyDatas;
            }

            private set
            {
                this.historyDatas = value;
            }
        }

        /// <summary>
        /// 通路開始座標
        /// </summary>
        private CanvasLinkData usedCanvasLinkDataStart;

        /// <summary>
        /// 通路開始座標
        /// </summary>
        public CanvasLinkData UsedCanvasLinkDataStart
        {
            // Link the object last entered through. UpdateLinkCollision ignores it while the
            // object still stands inside it, so the object does not bounce straight back to the
            // other canvas.
            get
            {
                return this.usedCanvasLinkDataStart;
            }

            set
            {
                this.usedCanvasLinkDataStart = value;
            }
        }

        /// <summary>
        /// 通路終了座標
        /// </summary>
        private CanvasLinkData usedCanvasLinkDataEnd;

        /// <summary>
        /// 通路終了座標
        /// </summary>
        public CanvasLinkData UsedCanvasLinkDataEnd
        {
            // This class only reads it and clears it. UpdateLinkCollision treats it as the exit
            // link, which triggers a canvas change only while falling below the camera view.
            get
            {
                return this.usedCanvasLinkDataEnd;
            }

            set
            {
                this.usedCanvasLinkDataEnd = value;
            }
        }


        // ------------------------------
        // スクラッチ
        // ------------------------------
        /// <summary>
        /// スクラッチ用ゲームイベント描画パラメータ
        /// </summary>
        private DrawParam gadgetDrawParam = new DrawParam();

        /// <summary>
        /// スクラッチ用ゲームイベント描画パラメータ
        /// </summary>
        private DrawParam childGadgetDrawParam = new DrawParam();

        /// <summary>
        /// スクラッチ用フレーム描画パラメータ
        /// </summary>
        private DrawParam frameDrawParam = new DrawParam();

        /// <summary>
        /// スクラッチ用タイル座標リスト
        /// </summary>
        private List<Point> checkTileList = new List<Point>();


        // ------------------------------
        // 作る
        // ------------------------------
        /// <summary>
        /// コンストラクタ
        /// </summary>
        protected AnimeGadgetLayoutObject()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="srcData">元となるアニメゲームイベントレイアウトデータ</param>
        /// <param name="parentLayer">アニメゲームイベントレイアウトレイヤ</param>
        /// <param name="familyId">ファミリID</param>
        public AnimeGadgetLayoutObject(AnimeGadgetLayoutData srcData, CanvasLayerObject parentLayer, uint familyId)
        {
            // All construction goes through Initialize, so a pooled instance can later be reset
            // with the same code instead of being rebuilt.
            this.Initialize(srcData, parentLayer, familyId);
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="location">座標</param>
        /// <param name="animeGadgetData">アニメゲームイベントデータ</param>
        /// <param name="parentLayer">アニメゲームイベントレイアウトレイヤ</param>
        /// <param name="familyId">ファミリID</param>
        public AnimeGadgetLayoutObject(Vector2 location, AnimeGadgetData animeGadgetData, CanvasLayerObject parentLayer, uint familyId)
            : this(new AnimeGadgetLayoutData(location, animeGadgetData), parentLayer, familyId)
        {
        }

        /// <summary>
        /// 別のゲームオブジェクトと同じマップ内に参加させる
        /// </summary>
        /// <param name="srcData">元となるアニメゲームイベントレイアウトデータ</param>
        /// <param name="parent">アニメゲームイベントレイアウト オブジェクト</param>
        public AnimeGadgetLayoutObject(AnimeGadgetLayoutData srcData, AnimeGadgetLayoutObject parent)
            : this(srcData, parent.ParentLayer, parent.FamilyId)
        {
            // Runs after the chained constructor, whose data Initialize sets both parent
            // references to null; this order is what keeps the parent links.
            this.Initialize(parent);
        }

        /// <summary>
        /// 別のゲームオブジェクトと同じマップ内に参加させる
        /// </summary>
        /// <param name="location">座標</param>
        /// <param name="animeGadgetData">アニメゲームイベントデータ</param>
        /// <param name="parent">アニメゲームイベントレイアウト オブジェクト</param>
        public AnimeGadgetLayoutObject(Vector2 location, AnimeGadgetData animeGadgetData, AnimeGadgetLayoutObject parent)
        {
            // Same path as reinitializing a pooled object as a child: data setup, then parent
            // links.
            this.Initialize(location, animeGadgetData, parent);
        }

        /// <summary>
        /// 別のゲームオブジェクトと同じマップ内に参加させる
        /// </summary>
        /// <param name="animeGadgetData">アニメゲームイベントデータ</param>
        /// <param name="parent">アニメゲームイベントレイアウト オブジェクト</param>
        public AnimeGadgetLayoutObject(AnimeGadgetData animeGadgetData, AnimeGadgetLayoutObject parent)
        {
            // The child is placed at location zero, so its world position comes from BaseLocation.
            this.Initialize(animeGadgetData, parent);
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="srcData">元となるアニメゲームイベントレイアウトデータ</param>
        /// <param name="parentLayer">アニメゲームイベントレイアウトレイヤ</param>
        /// <param name="familyId">ファミリID</param>
        protected void Initialize(AnimeGadgetLayoutData srcData, CanvasLayerObject parentLayer, uint familyId)
        {
            // Base setup comes first so that SrcData and ParentLayer are available to the rest of
            // this method.
            this.Initialize(srcData, parentLayer);

            // Cleared so that no status from a previous use survives; the first FaceDir write or
            // program change selects a new one.
            this.StatusData = null;

            this.FamilyId = familyId;

            // A null source leaves the object without gadget data or a start program;
            // Initialize(ACPlayerEngine) then returns right after the base call.
            if (this.SrcData == null)
            {
                this.AnimeGadgetData = null;
                this.initActionProgramData = null;
            }
            else
            {
                this.AnimeGadgetData = this.SrcData.AnimeGadgetData;
                // The start program is kept apart from the current one because
                // Initialize(ACPlayerEngine) applies it through ChangeActionProgram.
                this.initActionProgramData = this.SrcData.ActionProgramData;
            }

            // Clears acceleration memory, so a reused object does not inherit the previous owner's
            // velocity.
            this.addPower = 0f;
            this.addVec = Vector2.Zero;

            // Resets the history write position and drops the old after-image object;
            // Initialize(ACPlayerEngine) makes a new one if after-images are enabled.
            this.updateHistoryIdx = 0;
            this.afterImageObject = null;

            // The tile sample list keeps its capacity; UpdateTileCollision fills it again as
            // needed.
            this.checkTileList.Clear();

            // These fields are written directly, bypassing the MoveDir and FaceDir setters, so no
            // children are touched and no status is picked here.
            this.nowMoveDir = DirType.None;
            this.faceDir = FaceDirType.None;

            // Resets every state and contact flag in one chain, including HitSkip and the Death
            // and Release flags that stop Update.
            this.setLockOn = this.restart = this.release = this.death = this.talk = this.active = this.jump = this.zeroHP = this.fall = this.copyHP = this.noDamage = this.climb = this.hitSkip = this.hitPlayer = this.lockOn = this.damage = this.step = this.hitObject = this.nextHole = this.existWall = this.floor = this.hitWall = false;

            // No leftover blinking or invulnerability window.
            this.blinkTime = TimeSpan.Zero;

            // Slots are emptied but the array is kept, so Initialize(ACPlayerEngine) can reuse it
            // when its length is still MaxConnect. The former children are not released here.
            if (this.ChildAnimeGadgetLayoutObjects != null)
            {
                for (int i = 0; i < this.ChildAnimeGadgetLayoutObjects.Length; i++)
                {
                    // Clearing only the slots avoids allocating a new array for a pooled object.
                    if (this.ChildAnimeGadgetLayoutObjects[i] != null) this.ChildAnimeGadgetLayoutObjects[i] = null;
                }
            }
            // Parent links are reset; the parent-taking Initialize overloads set them again
            // afterwards.
            this.topParentAnimeGadgetLayoutObject = null;
            this.parentAnimeGadgetLayoutObject = null;

            // Root objects rely on this being zero, since CollisionLocation ignores it only while
            // no parent is set.
            this.BaseLocation = Vector2.Zero;
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="location">座標</param>
        /// <param name="animeGadgetData">アニメゲームイベントデータ</param>
        /// <param name="parentLayer">アニメゲームイベントレイアウトレイヤ</param>
        /// <param name="familyId">ファミリID</param>
        public void Initialize(Vector2 location, AnimeGadgetData animeGadgetData, CanvasLayerObject parentLayer, uint familyId)
        {
            // Reuses the existing layout-data object when there is one, so reinitializing a pooled
            // object rewrites it in place.
            AnimeGadgetLayoutData srcData = this.SrcData;
            // A new layout-data object is only allocated on first use.
            if (srcData == null) srcData = new AnimeGadgetLayoutData();
            // The location and gadget data are written into the layout data before the full reset,
            // which copies AnimeGadgetData and the start program out of it.
            srcData.Initialize(location, animeGadgetData);

            this.Initialize(srcData, parentLayer, familyId);
        }

        /// <summary>
        /// 別のゲームオブジェクトと同じマップ内に参加させる
        /// </summary>
        /// <param name="parent">アニメゲームイベントレイアウト オブジェクト</param>
        private void Initialize(AnimeGadgetLayoutObject parent)
        {
            // 親のオブジェクトを覚える
            this.parentAnimeGadgetLayoutObject = parent;

            // 最上位の親を取得
            if (parent.topParentAnimeGadgetLayoutObject == null) this.topParentAnimeGadgetLayoutObject = parent;
            else this.topParentAnimeGadgetLayoutObject = parent.topParentAnimeGadgetLayoutObject;
        }

        /// <summary>
        /// 別のゲームオブジェクトと同じマップ内に参加させる
        /// </summary>
        /// <param name="animeGadgetData">アニメゲームイベントデータ</param>
        /// <param name="parent">アニメゲームイベントレイアウト オブジェクト</param>
        public void Initialize(Vector2 location, AnimeGadgetData animeGadgetData, AnimeGadgetLayoutObject parent)
        {
            // Joins the parent's layer and family. This call nulls the parent links, so they must
            // be set after it.
            this.Initialize(location, animeGadgetData, parent.ParentLayer, parent.FamilyId);

            // Records the parent, and the topmost ancestor is taken from it. UpdateObjectCollision
            // and UpdateTileCollision use that ancestor to decide whether to skip a self-check and
            // whether to push the object back out of walls.
            this.Initialize(parent);
        }

        /// <summary>
        /// 別のゲームオブジェクトと同じマップ内に参加させる
        /// </summary>
        /// <param name="animeGadgetData">アニメゲームイベントデータ</param>
        /// <param name="parent">アニメゲームイベントレイアウト オブジェクト</param>
        public void Initialize(AnimeGadgetData animeGadgetData, AnimeGadgetLayoutObject parent)
        {
            // Connected children start at the origin; their visible position comes from
            // BaseLocation.
            this.Initialize(Vector2.Zero, animeGadgetData, parent);
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public override void Initialize(ACPlayerEngine acPlayerEngine)
        {
            // The base part runs first; everything below needs SrcData and a live engine.
            base.Initialize(acPlayerEngine);

            // Without layout data nothing else can be set up, and the object keeps whatever action
            // state it had.
            if (this.SrcData == null) return;

            // プレイヤーの判別初期化
            if (acPlayerEngine.PlayerGadgetLayoutObject == null) this.PlayerGroup = false;
            else this.PlayerGroup = (this.FamilyId == acPlayerEngine.PlayerGadgetLayoutObject.FamilyId);

            // No vertical velocity carries over into the start program.
            this.JumpVec = 0f;

            // アクションプログラム分岐を初期化
            Dictionary<string, ActionProgramData>.Enumerator actionProgramEnumerator = this.AnimeGadgetData.ActionProgramDataDic.GetEnumerator();
            // Tracks the largest condition count over every action program this gadget has.
            int actionProgramBranchConditionObjectCnt = 0;
            while (actionProgramEnumerator.MoveNext())
            {
                // One array is shared by all programs, so it has to fit the biggest one. Programs
                // with 2, 5 and 3 conditions give 5.
                if (actionProgramBranchConditionObjectCnt < actionProgramEnumerator.Current.Value.ActionProgramBranchConditionDatas.Length) actionProgramBranchConditionObjectCnt = actionProgramEnumerator.Current.Value.ActionProgramBranchConditionDatas.Length;
            }
            // The array only grows. Slots past the current program's count are ignored because
            // UpdateActionProgramBranchCondition loops only to actionProgramBranchConditionCnt.
            if (this.actionProgramBranchConditionObjects == null || this.actionProgramBranchConditionObjects.Length < actionProgramBranchConditionObjectCnt) this.actionProgramBranchConditionObjects = new ActionProgramBranchConditionObject[actionProgramBranchConditionObjectCnt];
            for (int i = 0; i < actionProgramBranchConditionObjectCnt; i++)
            {
                // Condition objects are created once and reused; SetActionProgramData later binds
                // each one to a program's condition data.
                if (this.actionProgramBranchConditionObjects[i] == null) this.actionProgramBranchConditionObjects[i] = new ActionProgramBranchConditionObject();
                // Binds the condition object to this owner; the per-program setup happens in
                // SetActionProgramData.
                this.actionProgramBranchConditionObjects[i].Initialize(this);
            }

            // 攻撃
            if (this.AnimeGadgetData.ShotParam.UseShot)
            {
                // One AttackData per shot definition. The list only grows, and MaxAttackCount is
                // just its starting capacity, not a limit.
                while (this.attackDataList.Count < AnimeGadgetData.ShotParam.ShotDatas.Length)
                {
                    this.attackDataList.Add(new AttackData());
                }
                for (int i = 0; i < AnimeGadgetData.ShotParam.ShotDatas.Length; i++)
                {
                    // Each AttackData is reset for this owner and shot, and its turrets are marked
                    // idle.
                    this.attackDataList[i].Initialize(this, AnimeGadgetData.ShotParam.ShotDatas[i]);
                }
            }

            // アクションプログラム経過時間
            this.ChangeActionProgram(acPlayerEngine, this.initActionProgramData);

            // ステータスパラメータ初期化
            if (this.ChildAnimeGadgetLayoutObjects == null || this.ChildAnimeGadgetLayoutObjects.Length != ACTKoolData.ProjectData.MaxConnect)
                this.ChildAnimeGadgetLayoutObjects = new AnimeGadgetLayoutObject[ACTKoolData.ProjectData.MaxConnect];

            // ChildDic keys are connect indices. This runs after ChangeActionProgram, whose call
            // to ChangeChildAnimeActionData found no children on a first initialization, so fresh
            // children start with their own first animation.
            if (this.AnimeGadgetData.ChildDic != null)
            {
                Dictionary<int, AnimeGadgetData>.Enumerator enumerator = this.AnimeGadgetData.ChildDic.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    // A slot that already holds a child with the same data is kept; otherwise the
                    // old child is released and a pooled object is set up in its place.
                    this.CreateNewGadgetConnectChild(acPlayerEngine, enumerator.Current.Key, enumerator.Current.Value);
                }
            }

            // If the start program left no movement direction, one is taken from the facing, so
            // Right, Left, Down or Up facing gives the matching direction. Other facings leave it
            // at None.
            if (this.MoveDir == DirType.None)
            {
                switch (this.FaceDir)
                {
                    case FaceDirType.Right:
                        this.MoveDir = DirType.Right;
                        break;
                    case FaceDirType.Left:
                        this.MoveDir = DirType.Left;
                        break;
                    case FaceDirType.Down:
                        this.MoveDir = DirType.Down;
                        break;
                    case FaceDirType.Up:
                        this.MoveDir = DirType.Up;
                        break;
                }
            }

            // ステータスパラメータを初期化
            this.InitializeStatusParam(acPlayerEngine);

            // 残像を設定
            if (this.AnimeGadgetData.CreateParam.ShowAfterImage)
            {
                // The ring is allocated with 64 entries only when missing or of the wrong size; a
                // reused object just resets its entries.
                if (this.HistoryDatas == null || this.HistoryDatas.Length != MaxHistory)
                {
                    this.HistoryDatas = new AfterImageHistoryData[MaxHistory];

                    for (int i = 0; i < MaxHistory; i++)
                    {
                        this.HistoryDatas[i] = new AfterImageHistoryData();
                    }
                }
                else
                {
                    // Reset in place keeps the allocation of a pooled object.
                    for (int i = 0; i < MaxHistory; i++)
                    {
                        this.HistoryDatas[i].Initialize();
                    }
                }

                // Only objects with ShowAfterImage get an after-image object; the others keep a
                // null one, and the after-image paths skip them.
                this.CreateAdjustAfterImage(acPlayerEngine);
            }

            // Objects that are always active start active; the rest wait for unseen activation
            // logic, and IsOutOfCamera reports false for them until then.
            this.Active = this.AnimeGadgetData.CreateParam.AlwaysActivity;

            // The first collision pass after setup is skipped; an active Update that reaches its
            // end clears this.
            this.HitSkip = true;

            // No stale movement step reaches the history, probe or collision code on the first
            // frame.
            this.moveLocation = Vector2.Zero;
        }

        /// <summary>
        /// 残像オブジェクトを作って、設定を調整する
        /// </summary>
        private void CreateAdjustAfterImage(ACPlayerEngine acPlayerEngine)
        {
            // 残像オブジェクト生成
            AnimeData animeData = this.AnimeGadgetData.CreateParam.AfterImageAnimeData;
            // With no separate after-image animation, the trail reuses the object's own animation.
            if (animeData == null) animeData = this.AnimeGadgetData.CreateParam.AnimeData;

            // The after-image object is built for every (re)initialization, not pooled.
            this.afterImageObject = new AfterImageAnimeLayoutObject(animeData);
            // It needs the engine before it can be updated or drawn.
            this.afterImageObject.Initialize(acPlayerEngine);

            // Sets the initial trail length right away, so the first frame can already draw it.
            this.AdjustAfterImage(acPlayerEngine);
        }

        /// <summary>
        /// 残像オブジェクトの設定を調整する
        /// </summary>
        private void AdjustAfterImage(ACPlayerEngine acPlayerEngine)
        {
            // Objects without after-images keep DrawAfterImageCount at its last value, which stays
            // 0 unless a previous setup set it.
            if (this.afterImageObject == null) return;

            // 残像オブジェクト数該当
            this.DrawAfterImageCount = this.AfterImageCount;
            // Clamped so that the history walks never wrap more than once: an AfterImageCount of
            // 100 draws 64 images.
            if (this.DrawAfterImageCount > MaxHistory) this.DrawAfterImageCount = MaxHistory;
        }

        /// <summary>
        /// IDXから残像座標を計算する
        /// </summary>
        /// <param name="idx"></param>
        /// <returns></returns>
        private Vector2 GetAfterImageLocation(int idx)
        {
            // Returns the history position for after-image idx (0 = oldest drawn image), using the
            // same stepping as Draw so that option bullets line up with the drawn trail.
            int max = this.HistoryDatas.Length;
            // Steps back (count - idx) * AfterImageFrame entries from the write position. Example:
            // write index 5, count 3, frame step 4, idx 0 gives 5 - 12 = -7.
            int calcidx = this.updateHistoryIdx - ((this.DrawAfterImageCount - idx) * this.SrcData.AnimeGadgetData.CreateParam.AfterImageFrame);
            while (calcidx < 0) calcidx += max;

            // Wraps with the ring length: -7 + 64 = 57, the oldest drawn image. idx 2 gives 5 - 4
            // = 1, the newest.
            return this.HistoryDatas[calcidx % max].Location;
        }


        /// <summary>
        /// 攻撃データリセット
        /// </summary>
        public void ResetAttackData()
        {
            // 攻撃データをリセットする
            if (this.AnimeGadgetData.ShotParam.UseShot)
            {
                // Marks every turret of every shot idle, so Attack can pick them again; bullets
                // already created are not touched here.
                for (int i = 0; i < this.AnimeGadgetData.ShotParam.ShotDatas.Length; i++)
                {
                    this.attackDataList[i].ReleaseBulletAll();
                }
            }
            // Repeats the reset down the whole child tree.
            if (this.ChildAnimeGadgetLayoutObjects != null)
            {
                foreach (AnimeGadgetLayoutObject child in ChildAnimeGadgetLayoutObjects)
                {
                    if (child != null)
                        child.ResetAttackData();
                }
            }
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="elapsedGameTime">ゲーム時間</param>
        public override void Update(ACPlayerEngine acPlayerEngine, TimeSpan elapsedGameTime)
        {
            // メモリを更新する
            acPlayerEngine.ProjectData.SetMemoryValue(MemoryType.MoveSpeed, this.GetStatusParam(StatusParamType.Life));

            // Without a program, nothing updates: no history, no children, no flag clearing.
            if (this.ActionProgramData == null) return;

            // アクティブ中
            if (this.Active)
            {
                // 履歴に残す
                if (this.HistoryDatas != null && (this.MoveLocation != Vector2.Zero || !this.IsFixedAfterImage))
                {
                    // The history entry is written before base.Update, with the visibility the
                    // blink cycle gives at that moment, so a hidden frame leaves a hidden
                    // after-image.
                    AfterImageHistoryData afterImageHistoryData = this.HistoryDatas[this.updateHistoryIdx];

                    afterImageHistoryData.Location = this.CollisionLocation;
                    afterImageHistoryData.Show = this.IsDraw;

                    // Advances the ring: after index 63 it comes back to 0.
                    this.updateHistoryIdx = (this.updateHistoryIdx + 1) % this.HistoryDatas.Length;
                }

                // 基本の更新
                base.Update(acPlayerEngine, elapsedGameTime);
            }

            // During a fade-out wipe, only the base update runs; UpdateGadget, the after-image,
            // the children and the rest are frozen.
            if (acPlayerEngine.Wiper.Wipe && acPlayerEngine.Wiper.WipeType == WipeType.FadeOut) return;

            // The derived per-frame logic runs even for inactive objects, so it can activate them.
            UpdateGadget(acPlayerEngine, elapsedGameTime);

            // The trail animation keeps running even when the object is inactive.
            this.UpdateAfterImage(acPlayerEngine, elapsedGameTime);

            // 子オブジェクトの更新
            this.UpdateChild(acPlayerEngine, elapsedGameTime);

            // Inactive objects stop here: their blink does not decay, their boxes stay as they
            // were, and their contact flags and HitSkip are not cleared.
            if (!this.Active) return;


            // 残像の更新
            this.AdjustAfterImage(acPlayerEngine);

            // 点滅時間を減らす
            if (this.IsBlinkTime)
            {
                // Counts down by real elapsed time.
                this.blinkTime -= elapsedGameTime;
                // Clamped so that IsBlinkTime turns false exactly at zero.
                if (this.blinkTime < TimeSpan.Zero) this.blinkTime = TimeSpan.Zero;
            }

            // イベント実行時間を更新する
            this.actionProgramTime += elapsedGameTime;

            // The boxes are rebuilt after the base and derived updates, so they match this frame's
            // position and animation frame.
            FrameData frameData = this.FrameData;
            // With no frame or status, both boxes collapse to zero size.
            if (frameData == null || this.StatusData == null)
            {
                this.attackBoundingBox.Initialize();
                this.defenseBoundingBox.Initialize();
            }
            else
            {
                // The current frame's draw parameters give the rotation, scale and offset the
                // attack box has to follow.
                DrawParam drawParam = this.StatusData.GetDrawParam(this.FrameIndex, this.FrameTime);
                // The attack box is oriented like the sprite (frame transform plus inherited
                // rotation and scale), so IsHit works with rotated hitboxes.
                this.attackBoundingBox.Initialize(this.CollisionLocation, frameData.AttackCollision.GetCollisionRect(Vector2.Zero, this.AnimeInfoData), drawParam, baseRotate, this.baseScale, this.DrawBaseOffset);
                // The defense box stays axis-aligned, built from the gadget collision rectangle.
                // CheckObjectCollision also reads its BoxRect as a plain rectangle.
                this.defenseBoundingBox.Initialize(this.GetCollisionRect(frameData.GadgetCollision));
            }

            // 消失、解放フラグが立っている場合はそのまま何もしない
            if (this.Death || this.Release) return;

            // ルート代入フラグを落とす
            if (this.parentAnimeGadgetLayoutObject == null)
            {
                // Only root objects check the CopyMy system switch. The first one to update after
                // it turns on claims it and switches it off, so one object starts copying HP.
                if (acPlayerEngine.ProjectData.MaterialData.SystemSwitchItems[(int)SwitchType.CopyMy].On)
                {
                    this.CopyHP = true;
                    // Turning the switch off right away keeps later objects from claiming it in
                    // the same frame.
                    acPlayerEngine.ProjectData.MaterialData.SystemSwitchItems[(int)SwitchType.CopyMy].On = false;
                }

                // Mirrors this object's Life into the MyHP memory every frame from then on. The
                // contact flags are cleared next, so the collision pass that follows starts them
                // fresh.
                if (this.CopyHP) acPlayerEngine.ProjectData.SetMemoryValue(MemoryType.MyHP, this.GetStatusParam(StatusParamType.Life));
            }

            // ステータスを落とす
            this.HitSkip = this.HitPlayer = this.Step = this.Damage = this.NextHole = this.Floor = this.ExistWall = this.HitWall = this.HitObject = false;
        }

        /// <summary>
        /// アクションプログラム分岐条件の更新
        /// </summary>
        protected void UpdateActionProgramBranchCondition(ACPlayerEngine acPlayerEngine)
        {
            // The conditions are checked in array order with the time since the program started.
            for (int i = 0; i < this.actionProgramBranchConditionCnt; i++)
            {
                // Each condition object is evaluated against the time spent in the current
                // program.
                this.actionProgramBranchConditionObjects[i].Update(acPlayerEngine, this.actionProgramTime);
                if (this.actionProgramBranchConditionObjects[i].IsBranch)
                {
                    // The first condition that fires wins: the program changes, and the return
                    // keeps the rebound condition objects from being evaluated again in the same
                    // call.
                    this.SetActionProgramData(acPlayerEngine, this.actionProgramBranchConditionObjects[i].SrcData.BranchActionProgramData);
                    return;
                }
            }
        }

        /// <summary>
        /// 子オブジェクトの更新
        /// </summary>
        /// <param name="acPlayerEngine">プレイエンジン</param>
        /// <param name="elapsedGameTime">ゲーム時間</param>
        private void UpdateChild(ACPlayerEngine acPlayerEngine, TimeSpan elapsedGameTime)
        {
            // Places every child at its connect point before updating it, so a child moves with
            // its parent within the same frame.
            if (this.ChildAnimeGadgetLayoutObjects == null) return;

            // Same base point as drawing: collision position plus the animation's base draw
            // offset.
            Vector2 location = this.CollisionLocation;
            location += this.DrawBaseOffset;

            // The connect offsets are percentages of this size.
            Vector2 size = this.Size;

            Matrix matrix = Matrix.Identity;

            DrawParam frameDrawParam = null;
            int connectIdx = 0;
            foreach (AnimeGadgetLayoutObject animeGadgetLayoutObject in this.ChildAnimeGadgetLayoutObjects)
            {
                if (animeGadgetLayoutObject != null)
                {
                    // The transform is built lazily from the parent's current frame, once per
                    // call, and only if there is at least one child.
                    if (frameDrawParam == null)
                    {
                        // Rotation, scale, center and offset come from the parent's current
                        // animation frame.
                        frameDrawParam = StatusData.GetDrawParam(FrameIndex, FrameTime);
                        // Moves the frame's center to the origin, so scaling and rotation happen
                        // around it.
                        matrix = Matrix.CreateTranslation(new Vector3(-frameDrawParam.Center, 0f));
                        matrix *= Matrix.CreateScale(new Vector3(this.baseScale * frameDrawParam.Scale, 1f));
                        matrix *= Matrix.CreateRotationZ(MathHelper.ToRadians(this.baseRotate + frameDrawParam.Rotate));
                        matrix *= Matrix.CreateTranslation(new Vector3(location + frameDrawParam.Offset + frameDrawParam.Center, 0f));
                    }
                    // Connect point i for this frame, as a percentage of the pattern size.
                    Vector2 offsetPercent = StatusData.GetConnectOffsetPercent(FrameIndex, connectIdx, FrameTime);
                    // Example with no rotation, scale 1, center (32,16), zero frame offset, size
                    // 64x32 and location (100,200): percent (50,100) gives (32,32), which becomes
                    // (0,16) after centering and ends at (132,232), that is, location plus
                    // (32,32).
                    Vector2 transOffset = Vector2.Transform(new Vector2(offsetPercent.X * size.X / 100f, offsetPercent.Y * size.Y / 100f), matrix);
                    // The child's CollisionLocation adds this to its own Location.
                    animeGadgetLayoutObject.BaseLocation = transOffset;

                    CreateParam createParam = animeGadgetLayoutObject.AnimeGadgetData.CreateParam;

                    // Without the Move joint flag, the child keeps an upright rotation; with it,
                    // the parent's total rotation is passed on, so the rotation builds up down the
                    // tree.
                    if ((createParam.JointType & JointType.Move) == 0)
                        animeGadgetLayoutObject.baseRotate = 0f;
                    else
                        animeGadgetLayoutObject.baseRotate = this.baseRotate + frameDrawParam.Rotate;
                    
                    // Without the Motion joint flag, the child keeps unit scale; with it, the
                    // parent's total scale is passed on.
                    if ((createParam.JointType & JointType.Motion) == 0)
                        animeGadgetLayoutObject.baseScale = Vector2.One;
                    else
                        animeGadgetLayoutObject.baseScale = this.baseScale * frameDrawParam.Scale;

                    // The child's full Update runs with the placement just computed, which places
                    // the grandchildren in turn.
                    animeGadgetLayoutObject.Update(acPlayerEngine, elapsedGameTime);
                }
                // The counter moves on for empty slots too, so it always equals the slot index
                // used for the connect point.
                connectIdx++;
            }
        }

        /// <summary>
        /// 残像の更新
        /// </summary>
        /// <param name="elapsedGameTime">ゲーム時間</param>
        private void UpdateAfterImage(ACPlayerEngine acPlayerEngine, TimeSpan elapsedGameTime)
        {
            // Nothing to update when there are no after-images or none are drawn.
            if (this.afterImageObject == null || this.DrawAfterImageCount == 0) return;

            this.afterImageObject.Update(acPlayerEngine, elapsedGameTime);
        }

        /// <summary>
        /// 当たり判定確認処理
        /// </summary>
        public override void UpdateCollision(ACPlayerEngine acPlayerEngine)
        {
            // 当たり判定無効フラグ
            if (this.HitSkip || this.ActionProgramData == null || !this.Show) return;

            // アニメ情報データ存在せず
            AnimeInfoData animeInfoData = this.AnimeInfoData;
            // Without animation info or frame data there is no collision rectangle, so the whole
            // pass is skipped.
            if (animeInfoData == null) return;

            // フレーム情報を取得できない
            FrameData frameData = this.FrameData;
            // Order: attack, then tiles, then objects, then children. The tile pass can push
            // Location, while the object pass uses the defense box built in Update before any
            // push.
            if (frameData == null) return;

            // 攻撃
            this.UpdateAttackCollision(acPlayerEngine, animeInfoData, frameData);

            // マップチップ
            this.UpdateTileCollision(acPlayerEngine, animeInfoData, frameData);

            // アニメゲームイベント
            this.UpdateObjectCollision(acPlayerEngine, animeInfoData, frameData);
            
            // 子オブジェクト
            this.UpdateChildCollision(acPlayerEngine);
        }

        /// <summary>
        /// 子オブジェクト衝突を更新する
        /// </summary>
        /// <param name="acPlayerEngine">プレイエンジン</param>
        private void UpdateChildCollision(ACPlayerEngine acPlayerEngine)
        {
            // Each child runs its own full collision pass; its own HitSkip and visibility checks
            // apply.
            if (this.ChildAnimeGadgetLayoutObjects == null) return;

            foreach (AnimeGadgetLayoutObject animeGadgetLayoutObject in this.ChildAnimeGadgetLayoutObjects)
            {
                if (animeGadgetLayoutObject != null) animeGadgetLayoutObject.UpdateCollision(acPlayerEngine);
            }
        }

        /// <summary>
        /// 座標調整
        /// </summary>
        /// <param name="location">調整対象座標</param>
        /// <param name="adjustRect">調整する矩形範囲</param>
        protected void AdjustLocation(ref Vector2 location, Vector4 adjustRect)
        {
            // Clamps a point into a rectangle given as X, Y, width (Z) and height (W). The upper
            // bound limits the point itself, not the object's far edge.
            if (location.X < adjustRect.X) location.X = adjustRect.X;
            else
            {
                // Example: rect (0,0,320,240) turns (-5,300) into (0,240); the X check takes the
                // lower branch and Y hits the upper one.
                float adjustRectMaxX = adjustRect.X + adjustRect.Z;
                if (location.X > adjustRectMaxX) location.X = adjustRectMaxX;
            }

            // Y is clamped the same way, with W as the height.
            if (location.Y < adjustRect.Y) location.Y = adjustRect.Y;
            else
            {
                float adjustRectMaxY = adjustRect.Y + adjustRect.W;
                if (location.Y > adjustRectMaxY) location.Y = adjustRectMaxY;
            }
        }

        /// <summary>
        /// 座標調整
        /// </summary>
        public override void AdjustLocation(ACPlayerEngine acPlayerEngine)
        {
            // Objects set to ignore the camera get the camera's last movement added every call,
            // before any early return, so they keep their screen position.
            if (this.SrcData.AnimeGadgetData.CreateParam.CameraIgnore) this.Location += this.ParentLayer.ParentCanvas.CameraGadgetLayoutObject.MoveLocation;

            // 当たり判定無効フラグ
            if (this.HitSkip || this.ActionProgramData == null || !this.Show) return;

            // 固定は動かさない
            if (this.SrcData.Direct) return;

            // アニメ情報データ存在せず
            AnimeInfoData animeInfoData = this.AnimeInfoData;
            // Without animation info or frame data there is no collision shape to adjust against.
            if (animeInfoData == null) return;

            // フレーム情報を取得できない
            FrameData frameData = this.FrameData;
            if (frameData == null) return;

            // ベース調整
            base.AdjustLocation(acPlayerEngine);

            CanvasData canvas = acPlayerEngine.CurrentPlugInCanvas.SrcData;

            int tileHalfWidth = acPlayerEngine.CurrentPlugInData.TileWidth / 2;
            int tileHalfHeight = acPlayerEngine.CurrentPlugInData.TileHeight / 2;

            Vector2 adjustLocation = this.Location;
            // After the base adjustment, only the Curtain plug-in adds a further clamp here.
            switch (acPlayerEngine.CurrentPlugInData.PlugInType)
            {
                // Curtain objects with UseMoveRange are kept inside an area given relative to the
                // camera and the viewport.
                case PlugInType.Curtain:
                    // 移動範囲
                    if (this.SrcData.AnimeGadgetData.CreateParam.UseMoveRange)
                    {
                        int viewWidth = acPlayerEngine.Viewport.Width;
                        int viewHeight = acPlayerEngine.Viewport.Height;

                        CreateParam createParam = this.SrcData.AnimeGadgetData.CreateParam;
                        Vector2 location = acPlayerEngine.CurrentPlugInCanvas.CameraGadgetLayoutObject.Location;
                        // Percentages of the viewport, offset from the camera. Example: camera
                        // (1000,0), viewport 800x600, location percent (10,20), size percent
                        // (50,50) gives X 1080..1480 and Y 120..420.
                        Vector4 moveRange = new Vector4(location.X + (createParam.MoveRangeLocationPercent.X * viewWidth / 100f), location.Y + (createParam.MoveRangeLocationPercent.Y * viewHeight / 100f), (createParam.MoveRangeSizePercent.X * viewWidth / 100f), (createParam.MoveRangeSizePercent.Y * viewHeight / 100f));
                        // The clamp works on a copy, which is written back below.
                        this.AdjustLocation(ref adjustLocation, moveRange);
                    }
                    break;
            }

            // Written back for every plug-in type, so non-Curtain objects keep the position the
            // base adjustment set.
            this.Location = adjustLocation;
        }

        /// <summary>
        /// 攻撃確認
        /// </summary>
        protected void UpdateAttack(ACPlayerEngine acPlayerEngine, TimeSpan elapsedGameTime)
        {
            // Objects without shots have no AttackData entries to update.
            if (!this.AnimeGadgetData.ShotParam.UseShot) return;

            bool option;
            // Option bullets are only made for player-group objects while the option switch is on,
            // and only if the player object shows after-images to fire from.
            if (this.PlayerGroup && acPlayerEngine.ProjectData.IsSwitchOn(SwitchType.ShwoOption))
                option = acPlayerEngine.PlayerGadgetLayoutObject.SrcData.AnimeGadgetData.CreateParam.ShowAfterImage;
            else
                option = false;

            // Each shot definition's turrets advance, which creates any bullets that are due.
            for (int i = 0; i < AnimeGadgetData.ShotParam.ShotDatas.Length; i++)
            {
                this.attackDataList[i].Update(acPlayerEngine, option, elapsedGameTime);
            }
        }

        /// <summary>
        /// 通路リンク当たり判定を検出する
        /// </summary>
        public void UpdateLinkCollision(ACPlayerEngine acPlayerEngine)
        {
            // During a fade-out wipe no link is taken, which keeps a canvas change from starting
            // in the middle of a transition.
            if (acPlayerEngine.Wiper.Wipe && acPlayerEngine.Wiper.WipeType == WipeType.FadeOut) return;

            // 当たり判定無効フラグ
            if (this.HitSkip || this.ActionProgramData == null || !this.Show) return;

            // アニメ情報データ存在せず
            if (this.AnimeInfoData == null) return;

            // フレーム情報を取得できない
            FrameData frameData = this.FrameData;
            if (frameData == null) return;

            // 当たり判定矩形を取得できない
            Vector4 rect = this.GetCollisionRect(frameData.TileCollision);
            // A tile collision rectangle of zero size means the object cannot trigger links.
            if (rect.Z == 0f || rect.W == 0f) return;

            // 座標
            Vector2 location = new Vector2(rect.X + rect.Z / 2f, rect.Y + rect.W / 2f);

            CanvasLinkData startEndLink = null;
            bool existInOut = true;
            // Tests the center of the tile collision rectangle against each link area of this
            // layer. Strict comparisons mean a center exactly on the area's edge does not count.
            foreach (CanvasLinkData canvasLinkData in this.ParentLayer.SrcData.CanvasLinkDatas)
            {
                Vector4 linkRect = new Vector4(canvasLinkData.LinkBeforeCanvasLocationParam.Location.X, canvasLinkData.LinkBeforeCanvasLocationParam.Location.Y, canvasLinkData.LinkBeforeCanvasLocationParam.Size.X, canvasLinkData.LinkBeforeCanvasLocationParam.Size.Y);
                // Inside this link's area on the current canvas.
                if (linkRect.X < location.X && linkRect.Y < location.Y && location.X < linkRect.X + linkRect.Z && location.Y < linkRect.Y + linkRect.W)
                {
                    SwitchItem checkSwitchItem = canvasLinkData.LinkBeforeCanvasEffectParam.CheckSwitchItem;
                    // A link guarded by a switch is ignored while the switch is off.
                    if (checkSwitchItem != null && !checkSwitchItem.On) continue;
                    ButtonType checkButton = canvasLinkData.LinkBeforeCanvasEffectParam.CheckButton;
                    // A link that needs a button is ignored unless that button is held on this
                    // object's controller.
                    if (checkButton != ButtonType.None && !acPlayerEngine.IsController(SrcData.AnimeGadgetData.MoveParam.ControllerType, checkButton, ButtonStatusType.KeyHoldOn)) continue;

                    // Standing in the exit link only triggers while falling (JumpVec above zero)
                    // and once the object's location is below the bottom of the camera view plus
                    // half a tile.
                    if (this.UsedCanvasLinkDataEnd == canvasLinkData)
                    {
                        // ジャンプ中ならば
                        if (this.JumpVec > 0f)
                        {
                            // プレイヤー位置より下なら
                            CameraGadgetLayoutObject cameraObj = acPlayerEngine.CurrentPlugInCanvas.CameraGadgetLayoutObject;
                            // Compares the camera's top plus the viewport height with the object's
                            // Y plus half a tile height.
                            if (cameraObj.Location.Y + acPlayerEngine.Viewport.Height < this.Location.Y + acPlayerEngine.CurrentPlugInData.TileHeight / 2)
                                startEndLink = canvasLinkData;
                        }
                        // Standing in a used link means the object has not left it, so the used
                        // links are not reset this call.
                        existInOut = false;
                    }
                    else
                    {
                        // The link the object just arrived through is skipped until the object
                        // leaves it, which prevents ping-ponging between canvases.
                        if (this.UsedCanvasLinkDataStart == canvasLinkData)
                        {
                            existInOut = false;
                            continue;
                        }
                        else
                        {
                            // Remembering the link before switching marks it as the arrival link
                            // once the object is on the other side.
                            this.UsedCanvasLinkDataStart = canvasLinkData;

                            // Entering any other link switches the canvas at once; the rest of the
                            // scan is abandoned.
                            acPlayerEngine.ChangeCanvasToLink(canvasLinkData);
                            return;
                        }
                    }
                }
            }
            // A triggered exit link is taken after the scan, only if no entry link fired first.
            if (startEndLink != null)
            {
                this.UsedCanvasLinkDataStart = startEndLink;

                // 移動した方にキャンバスを変える
                acPlayerEngine.ChangeCanvasToLink(startEndLink);
            }
            else
            {
                // When the center is in neither used link, both are cleared, so those links can
                // trigger again.
                if (existInOut)
                {
                    this.UsedCanvasLinkDataStart = this.UsedCanvasLinkDataEnd = null;
                }
            }
        }

        /// <summary>
        /// 攻撃との当たり判定確認
        /// </summary>
        /// <param name="animeGadgetLayoutObject"></param>
        private void CheckAttackCollision(ACPlayerEngine acPlayerEngine, AnimeGadgetLayoutObject animeGadgetLayoutObject)
        {
            // 自分は判定しない
            if (animeGadgetLayoutObject == null || animeGadgetLayoutObject == this) return;

            // 同士討ちチェック
            if (this.Bomb)
            {
                // Bomb attacks spare their own family.
                if (this.FamilyId == animeGadgetLayoutObject.FamilyId) return;
            }

            // 子オブジェクトの判定を調べる
            if (animeGadgetLayoutObject.ChildAnimeGadgetLayoutObjects != null)
            {
                // The target's children are tested first and independently of the target's own
                // flags, so children of a hidden or HitSkip object can still be hit.
                foreach (AnimeGadgetLayoutObject childAnimeGadgetLayoutObject in animeGadgetLayoutObject.ChildAnimeGadgetLayoutObjects)
                {
                    this.CheckAttackCollision(acPlayerEngine, childAnimeGadgetLayoutObject);
                }
            }

            // 当たり判定無効フラグ
            if (animeGadgetLayoutObject.HitSkip || animeGadgetLayoutObject.ActionProgramData == null || !animeGadgetLayoutObject.Show) return;

            // アニメ情報データ存在せず
            if (animeGadgetLayoutObject.AnimeInfoData == null) return;

            // フレーム情報を取得できない
            FrameData animeGadgetLayoutObjectFrameData = animeGadgetLayoutObject.FrameData;
            if (animeGadgetLayoutObjectFrameData == null) return;

            // ゲームイベント当たり判定外
            if (!animeGadgetLayoutObjectFrameData.GadgetCollision.Check) return;

            // The oriented attack box is tested against the target's defense box. The third
            // argument tells AttackGadget whether the target is the player object.
            if (this.attackBoundingBox.IsHit(animeGadgetLayoutObject.defenseBoundingBox)) this.AttackGadget(acPlayerEngine, animeGadgetLayoutObject, acPlayerEngine.PlayerGadgetLayoutObject == animeGadgetLayoutObject);
        }

        /// <summary>
        /// 攻撃との当たり判定確認
        /// </summary>
        /// <param name="animeInfoData"></param>
        /// <param name="frameData"></param>
        private void UpdateAttackCollision(ACPlayerEngine acPlayerEngine, AnimeInfoData animeInfoData, FrameData frameData)
        {
            // アニメ当たり判定外
            if (!frameData.AttackCollision.Check) return;

            // 実体がない場合はチェックしない
            if (this.GetStatusParam(StatusParamType.Attack) == 0f && acPlayerEngine.PlayerGadgetLayoutObject != this) return;

            // チェック座標を切り替える
            List<AnimeGadgetLayoutObject> checkObjectList;
            // Reached only when the frame's attack collision is on and the object has a nonzero
            // Attack value or is the player. Player-group attacks scan the non-player list, Bomb
            // attacks scan everything (see the null case below), and other objects scan the player
            // list.
            if (this.PlayerGroup)
                checkObjectList = this.ParentLayer.NonPlayerGroupObjectList;
            else if (this.Bomb)
                checkObjectList = null;
            else
                checkObjectList = this.ParentLayer.PlayerGroupObjectList;

            // A null list means the Bomb case: every object on the layer is a candidate.
            if (checkObjectList == null)
            {
                foreach (AnimeGadgetLayoutObject animeGadgetLayoutObject in this.ParentLayer.AnimeGadgetObjectList)
                {
                    this.CheckAttackCollision(acPlayerEngine, animeGadgetLayoutObject);
                }
            }
            else
            {
                foreach (AnimeGadgetLayoutObject animeGadgetLayoutObject in checkObjectList)
                {
                    this.CheckAttackCollision(acPlayerEngine, animeGadgetLayoutObject);
                }
            }
        }

        /// <summary>
        /// 攻撃する
        /// </summary>
        /// <param name="animeGadgetLayoutObject">攻撃対象になったアニメゲームイベント</param>
        /// <param name="playerGadget">プレイヤーゲームイベントかどうか</param>
        protected virtual void AttackGadget(ACPlayerEngine acPlayerEngine, AnimeGadgetLayoutObject animeGadgetLayoutObject, bool playerGadget)
        {
            // 当たった先に無敵フラグが立っている場合はダメージを受ける
            if (animeGadgetLayoutObject.NoDamage)
            {
                // Hitting an invulnerable target turns the damage back on the attacker, and no hit
                // flags are set.
                this.CalcDamage(acPlayerEngine, animeGadgetLayoutObject);
            }
            else
            {
                // 当たった先にダメージを与える
                animeGadgetLayoutObject.CalcDamage(acPlayerEngine, this);

                // The flags are set whether or not CalcDamage accepted the hit, for example during
                // the target's blink.
                if (playerGadget) this.HitPlayer = true;
                this.HitObject = true;
            }
        }

        /// <summary>
        /// 次の移動時にマップチップ(タイル)に当たるか確認する
        /// </summary>
        /// <param name="collisionRect">当たり判定矩形</param>
        /// <param name="tileWidth">タイルの横幅</param>
        /// <param name="tileHeight">タイルの縦幅</param>
        private void CheckNextStepTileHit(ACPlayerEngine acPlayerEngine, Vector4 collisionRect, int tileWidth, int tileHeight)
        {
            // Checks the tiles one movement step ahead, from the rectangle after this frame's tile
            // pushes, and sets ExistWall (and NextHole under Gravity).
            Vector2 nextLocation = this.MoveLocation;

            // 移動量が0の場合は確認しない
            if (nextLocation == Vector2.Zero) return;

            // Under Gravity the probe is moved down one extra pixel, so a grounded object touches
            // the floor tile below and registers a Top contact.
            if (acPlayerEngine.CurrentPlugInData.PlugInType == PlugInType.Gravity) nextLocation.Y += 1;
            // 位置計算
            collisionRect.X += nextLocation.X;
            collisionRect.Y += nextLocation.Y;

            // The probe rectangle is snapped outward to the tile grid before the tile loop.
            Rectangle tileRect = this.CalcTileArea(new Rectangle((int)collisionRect.X, (int)collisionRect.Y, (int)collisionRect.Z, (int)collisionRect.W), tileWidth, tileHeight);

            // 接触テスト
            WallStyle retWallStyle = WallStyle.None;
            // Dimension 0 is rows (Y) and dimension 1 is columns (X), matching the [row, column]
            // indexing below.
            int tileObjectHeight = this.ParentLayer.TileObjects.GetLength(0);
            int tileObjectWidth = this.ParentLayer.TileObjects.GetLength(1);
            int tileObjectTop = tileRect.Top / tileHeight;
            for (float top = tileRect.Top; top <= tileRect.Bottom; top += tileHeight, tileObjectTop++)
            {
                // The column counter restarts for every row; it follows the pixel X of the loop.
                int tileObjectLeft = tileRect.Left / tileWidth;
                for (float left = tileRect.Left; left <= tileRect.Right; left += tileWidth, tileObjectLeft++)
                {
                    // Rectangle of the tile at this grid cell, in pixels.
                    Vector4 tileCollisionRect = new Vector4(tileObjectLeft * tileWidth, tileObjectTop * tileHeight, tileWidth, tileHeight);
                    // Returns which side of the tile the probe would touch; no contact skips the
                    // cell.
                    WallStyle wallStyle = this.CheckCollision(collisionRect, tileCollisionRect);
                    if (wallStyle == WallStyle.None) continue;

                    int idxWidth;
                    // Cells outside the map use the nearest edge cell's tile, so the map border
                    // behaves as if its edge tiles extended outward.
                    if (tileObjectLeft < 0) idxWidth = 0;
                    else
                    {
                        if (tileObjectLeft >= tileObjectWidth) idxWidth = tileObjectWidth - 1;
                        else idxWidth = tileObjectLeft;
                    }
                    int idxHeight;
                    if (tileObjectTop < 0) idxHeight = 0;
                    else
                    {
                        if (tileObjectTop >= tileObjectHeight) idxHeight = tileObjectHeight - 1;
                        else idxHeight = tileObjectTop;
                    }

                    // Tile grid lookup, row first.
                    TileObject tileObject = this.ParentLayer.TileObjects[idxHeight, idxWidth];
                    if (tileObject == null || tileObject.TileParam == null) continue;
                    // The contact counts only if the tile blocks on that side.
                    if ((tileObject.TileParam.WallStyle & wallStyle) == 0) continue;

                    retWallStyle |= wallStyle;
                }
            }

            // Under Gravity, floor and wall results are kept apart; in other plug-ins any blocking
            // contact is a wall ahead.
            if (acPlayerEngine.CurrentPlugInData.PlugInType == PlugInType.Gravity)
            {
                // 足場がある
                this.NextHole = this.Floor && ((retWallStyle & WallStyle.Top) == 0);
                // Under Gravity only a left or right contact counts as a wall ahead.
                this.ExistWall = (retWallStyle & (WallStyle.Right | WallStyle.Left)) != 0;
            }
            else this.ExistWall = retWallStyle != 0;
        }

        /// <summary>
        /// 矩形を取得する
        /// </summary>
        /// <param name="rect">Z:横幅、W:縦幅</param>
        /// <param name="tileWidth">タイルの横幅</param>
        /// <param name="tileHeight">タイルの縦幅</param>
        /// <returns>計算された矩形</returns>
        private Rectangle CalcTileArea(Rectangle rect, int tileWidth, int tileHeight)
        {
            // Snaps a pixel rectangle to the grid. Traced with 16-pixel tiles: X = 37 gives (2 -
            // 1) * 16 = 16, and X = 32 gives 32. Integer division truncates toward zero, so X = -5
            // gives (0 - 1) * 16 = -16.
            Rectangle retRect = Rectangle.Empty;

            // Min(|x| % size, 1) is 1 for any position off the grid and 0 on it.
            retRect.X = ((rect.X / tileWidth) - Math.Min(Math.Abs(rect.X) % tileWidth, 1)) * tileWidth;
            retRect.Y = ((rect.Y / tileHeight) - Math.Min(Math.Abs(rect.Y) % tileHeight, 1)) * tileHeight;
            // The right edge rounds up to the next line. With 16-pixel tiles, Right = 57 gives 64,
            // so X = 37 and Right = 57 give an area 16..64, 48 wide.
            retRect.Width = ((rect.Right / tileWidth) + Math.Min(Math.Abs(rect.Right) % tileWidth, 1)) * tileWidth - retRect.Left;
            retRect.Height = ((rect.Bottom / tileHeight) + Math.Min(Math.Abs(rect.Bottom) % tileHeight, 1)) * tileHeight - retRect.Top;

            // The result is always a whole number of tiles wide and high.
            return retRect;
        }

        /// <summary>
        /// マップチップ(タイル)との当たり判定確認
        /// </summary>
        /// <param name="animeInfoData"></param>
        /// <param name="frameData"></param>
        private void UpdateTileCollision(ACPlayerEngine acPlayerEngine, AnimeInfoData animeInfoData, FrameData frameData)
        {
            // Resolves tile contacts: samples tile cells around the tile collision rectangle,
            // pushes root objects out of blocking tiles, sets floor, fall and wall flags, then
            // runs the one-step-ahead probe.
            CanvasLayerData canvasLayerData = this.ParentLayer.SrcData;

            // 元に戻すための位置(当たり判定リスト)
            Vector4 collisionRect = this.GetCollisionRect(frameData.TileCollision);
            // Without a tile collision rectangle nothing is checked, and the tile flags stay as
            // Update cleared them.
            if (collisionRect.Z == 0f || collisionRect.W == 0f) return;

            // マップスクロール遅速
            float speed = canvasLayerData.Speed;
            // Layers that scroll slower or faster than the camera are shifted into layer
            // coordinates.
            if (speed != 100f)
            {
                Vector2 location = this.ParentLayer.ParentCanvas.CameraGadgetLayoutObject.Location;
                // Example: speed 50 and camera X 400 shift the rectangle 200 pixels left; speed
                // 100 skips this block.
                collisionRect.X -= location.X * (100f - speed) / 100f;
                collisionRect.Y -= location.Y * (100f - speed) / 100f;
            }

            // タイルのチェック矩形
            Rectangle checkRect = new Rectangle((int)collisionRect.X, (int)collisionRect.Y, (int)collisionRect.Z, (int)collisionRect.W);

            // 重力移動タイプ以外はジャンプ中は調べない
            bool isGravity = (acPlayerEngine.CurrentPlugInData.PlugInType == PlugInType.Gravity);
            // Outside the Gravity plug-in, a jumping object ignores tiles until the jump ends.
            if (!isGravity && this.Jump) return;

            int tileWidth = acPlayerEngine.CurrentPlugInData.TileWidth;
            int tileHeight = acPlayerEngine.CurrentPlugInData.TileHeight;

            // Grid-aligned area that bounds every cell sampled below.
            Rectangle tileRect = this.CalcTileArea(checkRect, tileWidth, tileHeight);

            // チェック用タイル座標を作成する
            int checkTilemaxCount = (tileRect.Width + tileWidth) * (tileRect.Height + tileHeight) * 4 / (tileWidth * tileHeight);
            
            // チェック用タイル座標を設定する
            if (this.checkTileList.Capacity < checkTilemaxCount) this.checkTileList.Capacity = checkTilemaxCount;
            // The sample list grows to an estimate of the largest count needed (four times the
            // cells of the area enlarged by one tile each way). It is padded with points so
            // indexed writes work, and it never shrinks.
            int diffCount = checkTilemaxCount - this.checkTileList.Count;
            for (int i = 0; i < diffCount; i++)
            {
                this.checkTileList.Add(Point.Zero);
            }

            int tileCount = 0;
            int tileLeft = tileRect.Left;
            int tileTop = tileRect.Top;
            int tileRight = tileRect.Right;
            int tileBottom = tileRect.Bottom;
            // Narrower than a tile: one column at the rectangle's horizontal center is sampled on
            // the top and bottom rows.
            if (checkRect.Width < tileWidth)
            {
                // 横幅がタイル全体に届かない場合は二つ
                int tileX = checkRect.Left + checkRect.Width / 2;
                // Example with 16-pixel tiles: left 40 and width 10 give a center of 45, snapped
                // to column 32.
                tileX -= tileX % tileWidth;

                this.checkTileList[tileCount++] = new Point(tileX, tileTop);
                this.checkTileList[tileCount++] = new Point(tileX, tileBottom);
            }
            else
            {
                // 横幅に何かが存在するか
                int checkLeft = checkRect.Left;
                int checkRight = checkRect.Right;
                int tileX = checkLeft - checkLeft % tileWidth;
                // The loop includes the column of the right edge itself, so a rectangle ending on
                // a grid line also samples the next column.
                while (tileX <= checkRight - checkRight % tileWidth)
                {
                    this.checkTileList[tileCount++] = new Point(tileX, tileTop);
                    tileX += tileWidth;
                }
                // Second pass for the bottom row (tileBottom is the area's lower boundary line).
                tileX = checkLeft - checkLeft % tileWidth;
                while (tileX <= checkRight - checkRight % tileWidth)
                {
                    this.checkTileList[tileCount++] = new Point(tileX, tileBottom);
                    tileX += tileWidth;
                }
            }
            // The same sampling on the vertical sides: a single row at the middle when shorter
            // than a tile, otherwise every row, on the left and right boundary columns.
            if (checkRect.Height < tileHeight)
            {
                // 縦幅がタイル全体に届かない場合は二つ
                int tileY = checkRect.Top + checkRect.Height / 2;
                tileY -= tileY % tileHeight;

                this.checkTileList[tileCount++] = new Point(tileLeft, tileY);
                this.checkTileList[tileCount++] = new Point(tileRight, tileY);
            }
            else
            {
                // 縦幅に何かが存在するか
                int checkTop = checkRect.Top;
                int checkBottom = checkRect.Bottom;
                int tileY = checkTop - checkTop % tileHeight;
                while (tileY <= checkBottom - checkBottom % tileHeight)
                {
                    this.checkTileList[tileCount++] = new Point(tileLeft, tileY);
                    tileY += tileHeight;
                }
                tileY = checkTop - checkTop % tileHeight;
                while (tileY <= checkBottom - checkBottom % tileHeight)
                {
                    this.checkTileList[tileCount++] = new Point(tileRight, tileY);
                    tileY += tileHeight;
                }
            }

            // 外周部分のチェック用タイル位置を作る
            // チェック用タイル外周(x,y軸一つずつ)
            Point checkOuter = Point.Zero;
            // The full area is walked next, starting from the corner opposite the movement
            // direction, so cells are tested from the trailing side toward the leading side.
            Point checkOuterAdd = Point.Zero;
            // Moving up starts from the bottom row and walks upward.
            if (this.MoveLocation.Y < 0)
            {
                checkOuter.Y = tileBottom;
                checkOuterAdd.Y = -tileHeight;
            }
            else
            {
                checkOuter.Y = tileTop;
                checkOuterAdd.Y = tileHeight;
            }

            // Moving left starts from the right column and walks leftward; zero movement counts as
            // positive.
            if (this.MoveLocation.X < 0)
            {
                checkOuter.X = tileRight;
                checkOuterAdd.X = -tileWidth;
            }
            else
            {
                checkOuter.X = tileLeft;
                checkOuterAdd.X = tileWidth;
            }

            // タイル外周分をチェックする
            for (int tileY = tileRect.Top, tileOuterY = checkOuter.Y; tileY <= tileRect.Bottom; tileY += tileHeight, tileOuterY += checkOuterAdd.Y)
            {
                // The loop counts cells over the area bounds, but writes the traversal points,
                // which may run in reverse.
                for (int tileX = tileRect.Left, tileOuterX = checkOuter.X; tileX <= tileRect.Right; tileX += tileWidth, tileOuterX += checkOuterAdd.X)
                {
                    // Cells already sampled on the edges are added again, so some tiles are tested
                    // twice; the second test sees any push from the first.
                    this.checkTileList[tileCount++] = new Point(tileOuterX, tileOuterY);
                }
            }

            // 接触テスト
            WallStyle retWallStyle = WallStyle.None;
            // Dimension 0 is rows and dimension 1 is columns.
            int tileObjectHeight = this.ParentLayer.TileObjects.GetLength(0);
            int tileObjectWidth = this.ParentLayer.TileObjects.GetLength(1);
            Vector2 canvasSize = this.ParentLayer.Size;
            // Each sampled cell is tested against the current rectangle, which earlier pushes in
            // this loop may already have moved.
            for (int i = 0; i < tileCount; i++)
            {
                Point checkTile = this.checkTileList[i];
                Vector4 tileCollisionRect = new Vector4(checkTile.X, checkTile.Y, tileWidth, tileHeight);

                Vector2 adjustVec;
                // Gives the contact side and the push vector that would separate the rectangle
                // from the tile, using the base class movement vector as the approach.
                WallStyle wallStyle = this.CheckCollision(collisionRect, tileCollisionRect, base.MoveLocation, out adjustVec, false, true);
                if (wallStyle == WallStyle.None) continue;

                int idxWidth;
                // Out-of-map samples use the edge cell. Here the bounds come from the layer's
                // pixel size rather than from the array length.
                if (checkTile.X < 0) idxWidth = 0;
                else
                {
                    // A sample at or past the layer's width uses the last column.
                    if (checkTile.X >= canvasSize.X) idxWidth = tileObjectWidth - 1;
                    else idxWidth = checkTile.X / tileWidth;
                }
                int idxHeight;
                if (checkTile.Y < 0) idxHeight = 0;
                else
                {
                    if (checkTile.Y >= canvasSize.Y) idxHeight = tileObjectHeight - 1;
                    else idxHeight = checkTile.Y / tileHeight;
                }

                // Tile grid lookup, row first.
                TileObject tileObject = this.ParentLayer.TileObjects[idxHeight, idxWidth];
                if (tileObject == null || tileObject.TileParam == null) continue;

                WallStyle tileWallStyle = tileObject.TileParam.WallStyle;

                // タッチチェックがあったらする
                if (this.UseTouchTile) tileObject.TouchTile(acPlayerEngine, this.ParentLayer);

                // A touch that the tile does not block on that side stops here, after any touch
                // handling.
                if ((tileWallStyle & wallStyle) == 0) continue;

                // Collects the contact sides for the flag updates below.
                retWallStyle |= wallStyle;

                // 親オブジェクトにすり抜けオブジェクトがいない場合はタイルに跳ね返る
                if (this.topParentAnimeGadgetLayoutObject == null)
                {
                    // Only root objects are pushed back; children follow their parent's connect
                    // point.
                    this.Location += adjustVec;
                    collisionRect.X += adjustVec.X;
                    collisionRect.Y += adjustVec.Y;
                }
            }

            // Under Gravity, the contact sides map to landing, head-bump and wall flags.
            if (isGravity)
            {
                // 衝突箇所があったかどうか
                if ((retWallStyle & WallStyle.Top) == WallStyle.Top && this.topParentAnimeGadgetLayoutObject == null) this.Location = new Vector2(this.Location.X, this.Location.Y + 1f);
                // A Top contact is a landing only if the object is not rising.
                if ((retWallStyle & WallStyle.Top) != 0)
                {
                    // Landing ends jump and fall, marks the floor and stops vertical velocity.
                    // Rising through a tile's top side changes nothing.
                    if (this.JumpVec >= 0)
                    {
                        this.Fall = false;
                        this.Jump = false;
                        this.Floor = true;
                        this.JumpVec = 0;
                    }
                }
                // Bumping a tile from below starts a fall and cancels the upward speed.
                if ((retWallStyle & WallStyle.Bottom) != 0)
                {
                    this.Fall = true;
                    this.JumpVec = 0;
                }
                // Outside Gravity, any blocking contact counts as a wall.
                this.HitWall = ((retWallStyle & (WallStyle.Left | WallStyle.Right)) != 0);
            }
            else this.HitWall = retWallStyle != 0;

            // The probe starts from the rectangle after this pass's pushes.
            this.CheckNextStepTileHit(acPlayerEngine, collisionRect, tileWidth, tileHeight);
        }

        /// <summary>
        /// 他のアニメゲームイベント
        /// </summary>
        /// <param name="animeGadgetLayoutObject">確認するアニメゲームイベント</param>
        /// <param name="rect">確認する矩形</param>
        /// <param name="approach">衝突した角度</param>
        /// <returns>フラグ</returns>
        private bool CheckObjectCollision(ACPlayerEngine acPlayerEngine, AnimeGadgetLayoutObject animeGadgetLayoutObject, ref Vector4 rect, Vector2 approach, bool action, bool isRecover)
        {
            // 自分と同じか
            if (animeGadgetLayoutObject == null || animeGadgetLayoutObject == this) return false;

            // ファミリに属しているか
            if (this.FamilyId == animeGadgetLayoutObject.FamilyId) return false;

            // 子オブジェクトの判定を調べる
            if (animeGadgetLayoutObject.ChildAnimeGadgetLayoutObjects != null)
            {
                // The other object's children are tested first; the first blocking contact in the
                // tree ends the search.
                foreach (AnimeGadgetLayoutObject childAnimeGadgetLayoutObject in animeGadgetLayoutObject.ChildAnimeGadgetLayoutObjects)
                {
                    // A true result from any descendant stops the whole scan in
                    // UpdateObjectCollision.
                    if (this.CheckObjectCollision(acPlayerEngine, childAnimeGadgetLayoutObject, ref rect, approach, action, isRecover)) return true;
                }
            }

            // 当たり判定無効フラグ
            if (animeGadgetLayoutObject.HitSkip || animeGadgetLayoutObject.ActionProgramData == null || !animeGadgetLayoutObject.Show) return false;

            // アニメ情報データ存在せず
            if (animeGadgetLayoutObject.AnimeInfoData == null) return false;

            // ヒットチェックフラグ
            if (!this.SetLockOn && !this.NoDamage && !this.SrcData.AnimeGadgetData.CheckHitObject && !animeGadgetLayoutObject.AnimeGadgetData.CheckHitObject) return false;

            // 矩形取得
            Vector4 animeGadgetLayoutObjectRect = animeGadgetLayoutObject.defenseBoundingBox.BoxRect;
            // An object without a defense box (zero width or height) cannot be touched.
            if (animeGadgetLayoutObjectRect.Z == 0f || animeGadgetLayoutObjectRect.W == 0f) return false;

            // 大雑把すぎるものは衝突確認しない
            if (Math.Abs((rect.X + (rect.Z / 2f)) - (animeGadgetLayoutObjectRect.X + (animeGadgetLayoutObjectRect.Z / 2f))) > (rect.Z / 2f) + (animeGadgetLayoutObjectRect.Z / 2f) + acPlayerEngine.CurrentPlugInData.TileWidth * 2) return false;
            // Cheap rejection before the exact test: objects whose centers are farther apart than
            // their half-sizes plus two tiles are skipped. With two 32-wide boxes and 16-pixel
            // tiles, a horizontal center gap over 64 is skipped.
            if (Math.Abs((rect.Y + (rect.W / 2f)) - (animeGadgetLayoutObjectRect.Y + (animeGadgetLayoutObjectRect.W / 2f))) > (rect.W / 2f) + (animeGadgetLayoutObjectRect.W / 2f) + acPlayerEngine.CurrentPlugInData.TileHeight * 2) return false;

            Vector2 adjustVec = Vector2.Zero;
            // 当たっているかどうか
            WallStyle adjustResult = this.CheckCollision(rect, animeGadgetLayoutObjectRect, approach, out adjustVec, action, false);
            // Any contact side counts as a touch.
            if (adjustResult != WallStyle.None)
            {
                // A true result from HitGadget stops the scan. Otherwise the rectangle is reloaded
                // from this object's own defense box, so a subclass that moved the object has
                // later tests use the new box.
                if (this.HitGadget(acPlayerEngine, animeGadgetLayoutObject, isRecover, adjustVec)) return true; else rect = this.defenseBoundingBox.BoxRect;
            }

            return false;
        }

        /// <summary>
        /// 他のアニメゲームイベントとの当たり判定確認
        /// </summary>
        /// <param name="animeInfoData"></param>
        /// <param name="frameData"></param>
        protected virtual bool UpdateObjectCollision(ACPlayerEngine acPlayerEngine, AnimeInfoData animeInfoData, FrameData frameData)
        {
            // コース使用時はスルー
            if (this.CourseGadgetData != null) return false;

            // 元の位置
            Vector4 animeGadgetLayoutObjectRect = this.defenseBoundingBox.BoxRect;
            // Objects without a defense box skip the object pass.
            if (animeGadgetLayoutObjectRect.Z == 0f || animeGadgetLayoutObjectRect.W == 0f) return false;

            // The Gravity flag goes to CheckCollision as its action argument.
            bool isGravity = acPlayerEngine.CurrentPlugInData.PlugInType == PlugInType.Gravity;
            // Passed on as isRecover: true unless the plug-in is Curtain or the gadget is allowed
            // to overlap.
            bool checkOut = acPlayerEngine.CurrentPlugInData.PlugInType != PlugInType.Curtain && !this.AnimeGadgetData.CreateParam.Overlap;

            // Non-player objects only test objects listed after themselves, or after their topmost
            // parent, so each pair of non-player objects is tested once, from the later one.
            bool first = true;
            Vector2 moveLocation = this.MoveLocation;
            List<AnimeGadgetLayoutObject> checkObjectList;
            // Player-group objects test the whole non-player list, and there is no self-skip
            // there.
            if (this.PlayerGroup)
                checkObjectList = this.ParentLayer.NonPlayerGroupObjectList;
            else
                checkObjectList = null;

            if (checkObjectList == null)
            {
                // Every object on the layer is walked in list order; the earlier ones are skipped
                // until this object (or its root) is reached.
                foreach (AnimeGadgetLayoutObject animeGadgetLayoutObject in this.ParentLayer.AnimeGadgetObjectList)
                {
                    // 自分は判定しない
                    if (animeGadgetLayoutObject == this || animeGadgetLayoutObject == this.topParentAnimeGadgetLayoutObject)
                    {
                        // Reaching this object or its top parent marks where testing begins.
                        first = false;
                        continue;
                    }

                    // 一度判定したものは飛ばす
                    if (first) continue;

                    // 重なれない判定
                    if (this.CheckObjectCollision(acPlayerEngine, animeGadgetLayoutObject, ref animeGadgetLayoutObjectRect, moveLocation, isGravity, checkOut)) return true;
                }
            }
            else
            {
                // Any contact that HitGadget reports as final stops the scan.
                foreach (AnimeGadgetLayoutObject animeGadgetLayoutObject in checkObjectList)
                {
                    // 重なれない判定
                    if (this.CheckObjectCollision(acPlayerEngine, animeGadgetLayoutObject, ref animeGadgetLayoutObjectRect, moveLocation, isGravity, checkOut)) return true;
                }
            }

            // The base HitGadget always returns false, so here the loop only ends early through a
            // subclass.
            return false;
        }

        /// <summary>
        /// ゲームオブジェクトに当たった時の動き
        /// </summary>
        /// <param name="animeGadgetLayoutObject">モブ対象のオブジェクト</param>
        /// <param name="isRecover">リカバーフラグ</param>
        /// <param name="recover">リカバー</param>
        /// <returns></returns>
        protected virtual bool HitGadget(ACPlayerEngine acPlayerEngine, AnimeGadgetLayoutObject animeGadgetLayoutObject, bool isRecover, Vector2 recover)
        {
            // 当たった先を選択する
            if (this.SetLockOn) animeGadgetLayoutObject.LockOn = true;

            // 当たった先がダメージを受けるギミック
            if (this.NoDamage) animeGadgetLayoutObject.CalcDamage(acPlayerEngine, this);
            
            // リカバー計算
            if (acPlayerEngine.PlayerGadgetLayoutObject == animeGadgetLayoutObject && acPlayerEngine.PlayerGadgetLayoutObject.RideAnimeGadgetLayoutObject == this)
            {
                // 乗っているので重なる
            }
            else
            {
                // Both objects are marked as touching, except when the touched object is the
                // player riding this object; that case counts as standing on it, not as a
                // collision.
                animeGadgetLayoutObject.HitObject = this.HitObject = true;
            }

            // プレイヤーに当たったフラグ
            if (animeGadgetLayoutObject == acPlayerEngine.PlayerGadgetLayoutObject) this.HitPlayer = true;

            // Returning false keeps the caller scanning the remaining objects.
            return false;
        }

        /// <summary>
        /// フェイスの向き同士が対面かどうか
        /// </summary>
        /// <param name="faceDir">比べるフェイスの向き</param>
        /// <returns></returns>
        public bool IsFaceToFace(FaceDirType faceDir)
        {
            // True only when the two facings are exact opposites, for example this object facing
            // Right against Left.
            switch (faceDir)
            {
                case FaceDirType.Left:
                    return this.FaceDir == FaceDirType.Right;
                case FaceDirType.Right:
                    return this.FaceDir == FaceDirType.Left;
                case FaceDirType.Up:
                    return this.FaceDir == FaceDirType.Down;
                case FaceDirType.Down:
                    return this.FaceDir == FaceDirType.Up;
            }
            // Any other facing value, such as None, never counts as face to face.
            return false;
        }

        /// <summary>
        /// 当たり判定を描画する
        /// </summary>
        /// <param name="sb">スプライトバッチ</param>
        /// <param name="collisionData">当たり判定データ</param>
        /// <param name="frameDrawParam">フレーム描画パラメータ</param>
        /// <param name="gadgetDrawParam">描画パラメータ</param>
        /// <param name="color">色</param>
        /// <param name="layerDepth">描画レイヤー</param>
        private void DrawCollision(SpriteBatch sb, CollisionData collisionData, DrawParam frameDrawParam, DrawParam gadgetDrawParam, Color color, float layerDepth)
        {
            // Debug overlay: draws one collision rectangle translucent (alpha 128) in the given
            // color.
            Vector4 collision = collisionData.GetCollisionRect(gadgetDrawParam.Offset, AnimeInfoData);
            // Empty rectangles are not drawn.
            if (collision.Z == 0 || collision.W == 0) return;

            Rectangle rect = new Rectangle((int)collision.X, (int)collision.Y, (int)collision.Z, (int)collision.W);

            // Without frame parameters the rectangle is drawn axis-aligned and unscaled.
            if (frameDrawParam == null)
            {
                sb.Draw(DebugUtil.CollisionTexture, rect, null, new Color(color, 128), 0f, Vector2.Zero, SpriteEffects.None, layerDepth);
            }
            else
            {
                float rotate = frameDrawParam.Rotate;
                Vector2 scale = frameDrawParam.Scale;
                Vector2 center = frameDrawParam.Center;
                Vector2 offset = this.DrawBaseOffset;
                // Only the translation part of this matrix is used, to shift the rectangle by the
                // frame offset plus center, minus the base offset.
                Matrix translation = Matrix.CreateTranslation(frameDrawParam.Offset.X + center.X - offset.X, frameDrawParam.Offset.Y + center.Y - offset.Y, 0f);

                rect.X += (int)translation.Translation.X;
                rect.Y += (int)translation.Translation.Y;
                // Scales the size, then rotates around the frame center.
                rect.Width = (int)(rect.Width * scale.X);
                rect.Height = (int)(rect.Height * scale.Y);
                sb.Draw(DebugUtil.CollisionTexture, rect, null, new Color(color, 128), MathHelper.ToRadians(rotate), center, SpriteEffects.None, layerDepth);
            }
        }

        /// <summary>
        /// 当たり判定を描画する
        /// </summary>
        /// <param name="sb">スプライトバッチ</param>
        /// <param name="frameData">フレームデータ</param>
        /// <param name="frameDrawParam">フレーム描画パラメータ</param>
        /// <param name="gadgetDrawParam">描画パラメータ</param>
        /// <param name="layerDepth">描画レイヤー</param>
        private void DrawCollision(SpriteBatch sb, FrameData frameData, DrawParam frameDrawParam, DrawParam gadgetDrawParam, float layerDepth)
        {
            // One depth step is half a pixel row of the viewport; with a 480-pixel-high viewport
            // that is 1/960. The three overlays are stacked at increasing depths.
            float adjustLayerDepth = 1f / (sb.GraphicsDevice.Viewport.Height * 2f);

            layerDepth += adjustLayerDepth;

            // Blue shows the gadget (defense) rectangle and green the tile rectangle, both drawn
            // unrotated.
            this.DrawCollision(sb, frameData.GadgetCollision, null, gadgetDrawParam, Color.Blue, layerDepth);
            layerDepth += adjustLayerDepth;

            this.DrawCollision(sb, frameData.TileCollision, null, gadgetDrawParam, Color.Green, layerDepth);
            layerDepth += adjustLayerDepth;

            // Red shows the oriented attack box at the combined offsets.
            this.attackBoundingBox.Draw(sb, DebugUtil.CollisionTexture, gadgetDrawParam.Offset + frameDrawParam.Offset, Color.Red, layerDepth);
        }

        /// <summary>
        /// 子オブジェクトを描画する
        /// </summary>
        private void DrawChild(SpriteBatch sb, AnimeGadgetLayoutObject childAnimeGadgetLayoutObject, Vector2 size, Vector2 offsetPercent, float layerDepth)
        {
            // Reads the frameDrawParam and gadgetDrawParam fields that Draw filled just before, so
            // it only works when called from Draw.
            if (!childAnimeGadgetLayoutObject.Show) return;

            // One scratch parameter is shared by all children; each child's Draw copies it into
            // its own scratch before drawing its own children.
            this.gadgetDrawParam.CopyTo(this.childGadgetDrawParam);

            // 位置調整する
            Matrix matrix = Matrix.CreateTranslation(new Vector3(-frameDrawParam.Center, 0f));
            // Same transform shape as UpdateChild, with the draw call's scale and rotation instead
            // of the base ones. There is no final location step, because the gadget offset already
            // includes Location.
            matrix *= Matrix.CreateScale(new Vector3(frameDrawParam.Scale * gadgetDrawParam.Scale, 1f));
            matrix *= Matrix.CreateRotationZ(MathHelper.ToRadians(frameDrawParam.Rotate + gadgetDrawParam.Rotate));
            matrix *= Matrix.CreateTranslation(new Vector3(frameDrawParam.Offset + frameDrawParam.Center, 0f));

            // Example: a connect at (50%,100%) of a 64x32 frame with no rotation and scale 1 adds
            // (32,32) to the child's offset.
            this.childGadgetDrawParam.Offset += Vector2.Transform(new Vector2(offsetPercent.X * size.X / 100f, offsetPercent.Y * size.Y / 100f), matrix);

            CreateParam createParam = childAnimeGadgetLayoutObject.AnimeGadgetData.CreateParam;
            // The joint flags decide what the child inherits: Move adds rotation, Motion
            // multiplies scale, Color multiplies tint.
            if ((createParam.JointType & JointType.Move) == JointType.Move)
                this.childGadgetDrawParam.Rotate += frameDrawParam.Rotate;
            // Scale is passed on only with the Motion joint flag.
            if ((createParam.JointType & JointType.Motion) == JointType.Motion)
                this.childGadgetDrawParam.Scale *= frameDrawParam.Scale;

            // The frame's color, already multiplied by SrcData.Color, tints the child only with
            // the Color joint flag.
            if ((createParam.JointType & JointType.Color) == JointType.Color)
                Util.MultiplyColor(ref this.childGadgetDrawParam.Color, ref frameDrawParam.Color);

            // The child draws at the depth its connect data chose in Draw.
            childAnimeGadgetLayoutObject.Draw(sb, this.childGadgetDrawParam, layerDepth);
        }

        /// <summary>
        /// 描画
        /// </summary>
        /// <param name="sb">スプライトバッチ</param>
        /// <param name="drawParam">描画パラメータ</param>
        /// <param name="layerDepth">レイヤー深度</param>
        public void Draw(SpriteBatch sb, DrawParam drawParam, float layerDepth)
        {
            // 非表示ならば何もしない
            if (!this.Show || this.ActionProgramData == null || this.AnimeActionData == null || this.StatusData == null) return;

            if (this.parentAnimeGadgetLayoutObject == null && !this.Show) return;

            // フレームデータ
            FrameData frameData = this.FrameData;
            // A missing frame means there is nothing to draw this frame.
            if (null == frameData) return;

            // The frame parameters are copied into scratch so that the tint below does not change
            // the animation data.
            this.StatusData.GetDrawParam(this.FrameIndex, this.FrameTime).CopyTo(this.frameDrawParam);
            // The layout data's color tints the frame.
            Util.MultiplyColor(ref frameDrawParam.Color, ref this.SrcData.Color);

            // 残像を描画
            if (this.frameDrawParam.Color.A != 0 && this.afterImageObject != null && this.DrawAfterImageCount > 0)
            {
                // 今の場所から逆算して作る
                int prevFrame = this.SrcData.AnimeGadgetData.CreateParam.AfterImageFrame;
                // Walks the history ring from the oldest drawn image forward, with AfterImageFrame
                // entries between images.
                int max = this.HistoryDatas.Length;
                // Example: write index 10, 3 images, step 2 give indices 4, 6 and 8, oldest first.
                // A negative start wraps by adding the ring length.
                int historyIdx = this.updateHistoryIdx - (this.DrawAfterImageCount * prevFrame);
                while (historyIdx < 0) historyIdx += max;

                for (int i = 0; i < this.DrawAfterImageCount; i++)
                {
                    AfterImageHistoryData history = this.HistoryDatas[historyIdx];

                    // Entries recorded while blinked out stay hidden. The trail uses the incoming
                    // draw parameters, not the tinted frame copy.
                    if (history.Show) this.afterImageObject.Draw(sb, history.Location, drawParam, layerDepth);

                    // Modulo keeps the walk inside the 64-entry ring.
                    historyIdx = (historyIdx + prevFrame) % max;
                }
            }

            // スクラッチ作成
            drawParam.CopyTo(this.gadgetDrawParam);
            // The object's own Location is added on top of the caller's offset.
            this.gadgetDrawParam.Offset += this.Location;

            // With a child array, the body is drawn through the animation info, and each connected
            // child is drawn after it.
            if (this.ChildAnimeGadgetLayoutObjects != null && 0 < this.ChildAnimeGadgetLayoutObjects.Length)
            {
                // The base draw offset goes into the frame parameters here; the no-children path
                // leaves this to AnimeActionData.Draw.
                AnimeInfoData animeInfoData = this.AnimeActionData.AnimeInfoData;

                // 基本位置
                this.frameDrawParam.Offset += animeInfoData.DrawBaseOffset;

                // スクラッチ作成オフセット
                if (this.IsDraw && this.frameDrawParam.Color.A != 0)
                {
                    // 描画
                    animeInfoData.Draw(sb, frameData, this.frameDrawParam, this.gadgetDrawParam, layerDepth);

                    // The debug overlay is drawn only when the collision display switch is on.
                    if (DebugUtil.DrawCollision) this.DrawCollision(sb, frameData, this.frameDrawParam, this.gadgetDrawParam, layerDepth);
                }

                // 子供を描画する
                float adjustLayerDepth = 1f / (sb.GraphicsDevice.Viewport.Height * 2f);

                // The connect offsets are percentages of this size.
                Vector2 size = this.Size;
                // ConnectDataList is indexed with the slot number, so each frame's connect list
                // has to cover every occupied slot.
                for (int i = 0; i < this.ChildAnimeGadgetLayoutObjects.Length; i++)
                {
                    if (this.ChildAnimeGadgetLayoutObjects[i] != null)
                    {
                        float childLayerDepth = layerDepth;
                        // Children on Back connects move one depth step down from the parent's
                        // depth, and the others one step up.
                        if (frameData.ConnectDataList[i].Back) childLayerDepth -= adjustLayerDepth;
                        else childLayerDepth += adjustLayerDepth;

                        // The connect position for this frame comes from the status data.
                        this.DrawChild(sb, this.ChildAnimeGadgetLayoutObjects[i], size, this.StatusData.GetConnectOffsetPercent(this.FrameIndex, i, this.FrameTime), childLayerDepth);
                    }
                }
            }
            else
            {
                // No child array: the action data draws the current status and frame directly.
                if (this.IsDraw && this.frameDrawParam.Color.A != 0)
                {
                    // Uses the untinted status frame; the tint computed above only decides
                    // visibility here.
                    this.AnimeActionData.Draw(sb, this.StatusData, this.FrameIndex, this.FrameTime, this.gadgetDrawParam, layerDepth);

                    if (DebugUtil.DrawCollision) this.DrawCollision(sb, frameData, this.frameDrawParam, this.gadgetDrawParam, layerDepth);
                }

            }
        }

        /// <summary>
        /// 描画
        /// </summary>
        public override void Draw(SpriteBatch sb, DrawParam drawParam)
        {
            // The depth is derived from the final screen offset and the viewport height.
            this.Draw(sb, drawParam, this.CalcLayerDepth(drawParam.Offset, sb.GraphicsDevice.Viewport.Height));
        }

        /// <summary>
        /// 進行方向を加速方法に変換する
        /// </summary>
        /// <returns>加速方向</returns>
        private Vector2 MoveDir2Accel()
        {
            // Turns the acceleration magnitudes into a signed step that points where MoveVec
            // points.
            Vector2 retVec = this.AnimeGadgetData.MoveParam.Acceleration;
            // Example: Acceleration (0.5, 0.2) and MoveVec (-3, 0) give (-0.5, 0); an axis with
            // zero MoveVec gets no push.
            retVec.X *= Sign(this.MoveVec.X);
            retVec.Y *= Sign(this.MoveVec.Y);
            return retVec;
        }

        /// <summary>
        /// ベクトルを調整する
        /// </summary>
        /// <param name="vec">ベクトル</param>
        /// <returns>調整されたベクトル</returns>
        private Vector2 AdjustVec(Vector2 vec)
        {
            // X方向
            if (this.AnimeGadgetData.MoveParam.Max.X < vec.X) vec.X = this.AnimeGadgetData.MoveParam.Max.X;
            else
            {
                // Each axis is clamped to ±Max: Max (4,8) turns (5,-9) into (4,-8).
                if (-this.AnimeGadgetData.MoveParam.Max.X > vec.X) vec.X = -this.AnimeGadgetData.MoveParam.Max.X;
            }

            // Y方向
            if (this.AnimeGadgetData.MoveParam.Max.Y < vec.Y) vec.Y = this.AnimeGadgetData.MoveParam.Max.Y;
            else
            {
                if (-this.AnimeGadgetData.MoveParam.Max.Y > vec.Y) vec.Y = -this.AnimeGadgetData.MoveParam.Max.Y;
            }

            // Values within range come back unchanged.
            return vec;
        }

        /// <summary>
        /// 減速を計算する
        /// </summary>
        /// <param name="vec"></param>
        /// <param name="reduce"></param>
        /// <returns></returns>
        private float CalcReduce(ACPlayerEngine acPlayerEngine, float vec, float reduce)
        {
            // The deceleration is scaled by the Reduce memory, taken as a percentage: with 50, a
            // reduce of 0.3 becomes 0.15.
            reduce *= acPlayerEngine.ProjectData.GetMemoryValue(MemoryType.Reduce) / 100f;

            // Moves the value toward zero without crossing it: -1.0 with 0.15 gives -0.85, and 0.1
            // with 0.3 stops at 0.
            if (vec < 0f)
            {
                vec += reduce;
                if (vec > 0f) vec = 0f;
            }
            else
            {
                if (vec > 0f)
                {
                    vec -= reduce;
                    if (vec < 0f) vec = 0f;
                }
            }

            // Zero stays zero.
            return vec;
        }

        /// <summary>
        /// Advances JumpVec by Gravity per 1/60-second frame, runs it through the float overload,
        /// clamps it, then applies the plug-in rules. Example: JumpVec -6, Gravity 0.5, one frame
        /// gives -5.5.
        /// </summary>
        protected virtual float CalcGravity(ACPlayerEngine acPlayerEngine, double totalFrames)
        {
            PlugInData plugInData = acPlayerEngine.CurrentPlugInData;

            float jumpVec = this.JumpVec;
            // The float overload returns its input here; subclasses can reshape the value.
            jumpVec = this.CalcGravity(acPlayerEngine, jumpVec + (float)(this.AnimeGadgetData.MoveParam.Gravity * totalFrames));
            // Clamped to one tile height minus one, so 16-pixel tiles give ±15.
            int plugInTileHeight = plugInData.TileHeight - 1;
            if (plugInTileHeight < jumpVec) jumpVec = plugInTileHeight;
            else if (-plugInTileHeight > jumpVec) jumpVec = -plugInTileHeight;

            // The result returned is what UpdateMove multiplies by MoveJumpSpeed.
            switch (plugInData.PlugInType)
            {
                case ACTKoolData.PlugInType.Gravity:
                case ACTKoolData.PlugInType.Curtain:
                    // リアルタイムにキーを押してなくてジャンプしてなかったら落下しない
                    if (this.ActionProgramData.JumpSpeed == 0)
                        return 0f;

                    // Under Gravity and Curtain, a program with JumpSpeed 0 returns 0 right away
                    // and leaves JumpVec alone. Otherwise, standing on the floor while not rising
                    // ends the jump and zeroes the velocity.
                    if (this.Floor && 0 <= this.JumpVec)
                    {
                        this.Jump = false;
                        jumpVec = 0;
                    }
                    break;
                case ACTKoolData.PlugInType.Top2D:
                case ACTKoolData.PlugInType.Hierarchy:
                    // Top2D and Hierarchy only have a pseudo-jump: nothing vertical happens unless
                    // Jump is set.
                    this.Fall = false;
                    // Without a jump there is no vertical movement in these plug-ins.
                    if (!this.Jump) return 0f;

                    // The jump runs from -JumpPower * jumpSpeed until the velocity reaches
                    // +JumpPower. Then it ends, Fall is flagged, and JumpVec keeps its last stored
                    // value.
                    if (jumpVec >= this.AnimeGadgetData.MoveParam.JumpPower)
                    {
                        this.Jump = false;
                        this.Fall = true;
                        return 0f;
                    }
                    break;
            }

            // Stored only on paths that did not return early.
            this.JumpVec = jumpVec;

            return jumpVec;
        }

        /// <summary>
        /// 移動の更新
        /// </summary>
        protected virtual void UpdateMove(ACPlayerEngine acPlayerEngine, TimeSpan elapsedGameTime)
        {
            // Computes this frame's movement from the direction, acceleration, speed and gravity,
            // clamps it below one tile, and applies it through Move.
            PlugInData plugInData = acPlayerEngine.CurrentPlugInData;

            // ベクトルを0にしておく
            Vector2 vec = Vector2.Zero;

            // Starts from the program speed; while accelerating it can be replaced by the
            // remembered addPower.
            float speed = this.moveSpeed;
            float power = this.MoveJumpSpeed;

            // 移動速度があれば加速度として覚えておく
            if (0f != this.moveSpeed) this.addPower = this.moveSpeed;

            // 移動計算
            if (this.AnimeGadgetData.MoveParam.UseAcceleration)
            {
                // 加速計算
                vec = this.AdjustVec(this.MoveDir2Accel() + this.addVec);

                // 停止している方向の場合は減速する
                if (this.MoveVec.X == 0f)
                {
                    // An axis with no input decelerates. Speed switches to the last nonzero
                    // program speed, so an object coasts at its previous speed after a program
                    // with speed 0.
                    vec.X = CalcReduce(acPlayerEngine, vec.X, this.AnimeGadgetData.MoveParam.Reduce.X);
                    // The same rule applies when the vertical axis has no input.
                    speed = addPower;
                }
                if (this.MoveVec.Y == 0f)
                {
                    vec.Y = CalcReduce(acPlayerEngine, vec.Y, this.AnimeGadgetData.MoveParam.Reduce.Y);
                    speed = addPower;
                }

                // The velocity is kept between frames; the next frame's acceleration is added to
                // it.
                this.addVec = vec;
            }
            else
            {
                // MoveDirを加算する
                vec = this.MoveVec = this.AdjustVec(this.MoveVec);
            }

            // Frames at 60 per second: 1/60 s gives 1.0 and 1/30 s gives 2.0, so movement keeps
            // pace with real time.
            double totalFrames = elapsedGameTime.TotalSeconds * 60d;
            // Also updates JumpVec and the Jump and Fall flags as a side effect.
            float gravity = CalcGravity(acPlayerEngine, totalFrames);

            // スピードで割る
            speed *= this.MoveSpeedPercent / 100f;

            // ジャンプ移動
            if (plugInData.PlugInType == PlugInType.Gravity)
            {
                // ジャンプ飛ばしたなら移動しない
                if (this.ActionProgramData.JumpSpeed != 0) vec.Y = 0f;
            }

            // Speed scales both axes after MoveSpeedPercent. Under Gravity, a program with a
            // nonzero JumpSpeed drops the vertical direction component just before this, leaving
            // only gravity for Y.
            vec.X *= speed;
            vec.Y *= speed;

            // 重力を指定
            vec.Y += gravity * power;

            // 移動量を計算する
            Vector2 move = new Vector2((float)(vec.X * totalFrames), (float)(vec.Y * totalFrames));
            // Each axis is clamped to one tile minus one, so one update never moves the object a
            // full tile or more. Example: X velocity 2, speed 1.5, two frames give 6, which
            // 16-pixel tiles leave unchanged.
            int plugInTileWidth = plugInData.TileWidth - 1;
            int plugInTileHeight = plugInData.TileHeight - 1;
            if (plugInTileWidth < move.X) move.X = plugInTileWidth;
            else if (-plugInTileWidth > move.X) move.X = -plugInTileWidth;
            if (plugInTileHeight < move.Y) move.Y = plugInTileHeight;
            else if (-plugInTileHeight > move.Y) move.Y = -plugInTileHeight;

            // Applies the step and records it as MoveLocation.
            this.Move(move);
        }

        /// <summary>
        /// 移動
        /// </summary>
        /// <param name="move">移動量</param>
        protected void Move(Vector2 move)
        {
            // Location changes immediately; the tile pass later pushes it back out of walls.
            this.Location += move;
            // The stored step feeds MoveLocation while no course is used.
            this.moveLocation = move;
        }

        /// <summary>
        /// 子オブジェクトにアニメ番号通知
        /// </summary>
        /// <param name="idx">アニメ番号</param>
        private void ChangeChildAnimeActionData(int idx)
        {
            // Re-skins the whole child tree to action number idx when the parent's animation
            // changes, and each child keeps its current facing if the new action has it.
            if (this.ChildAnimeGadgetLayoutObjects == null) return;

            foreach (AnimeGadgetLayoutObject animeGadgetLayoutObject in this.ChildAnimeGadgetLayoutObjects)
            {
                if (animeGadgetLayoutObject != null)
                {
                    // 孫オブジェクトに渡す
                    animeGadgetLayoutObject.ChangeChildAnimeActionData(idx);

                    // The child's own animation set; a child without actions is left alone.
                    AnimeActionData[] animeActionDatas = animeGadgetLayoutObject.AnimeGadgetData.CreateParam.AnimeData.AnimeActionDatas;
                    // An empty action list is skipped, but its own children were already updated
                    // above.
                    if (animeActionDatas.Length == 0) continue;

                    int statusIdx;
                    // Remembers which status (facing) the child shows; IndexOf returns -1 if that
                    // status is not in the list.
                    if (animeGadgetLayoutObject.AnimeActionData == null) statusIdx = 0;
                    else statusIdx = animeGadgetLayoutObject.AnimeActionData.AnimeStatusDataList.IndexOf(animeGadgetLayoutObject.StatusData);

                    int setIdx = idx;
                    // A missing action number falls back to 0: a child with 3 actions given index
                    // 5 uses action 0.
                    if (animeActionDatas.Length <= setIdx) setIdx = 0;
                    animeGadgetLayoutObject.AnimeActionData = animeActionDatas[setIdx];

                    // An invalid remembered status falls back to 0. For example, status 1 is kept
                    // when the new action has at least two statuses.
                    if (statusIdx < 0 || animeGadgetLayoutObject.AnimeActionData.AnimeStatusDataList.Count <= statusIdx) statusIdx = 0;
                    animeGadgetLayoutObject.StatusData = animeGadgetLayoutObject.AnimeActionData.AnimeStatusDataList[statusIdx];
                }
            }
        }

        /// <summary>
        /// Maps a possibly diagonal direction to one facing. The low 4 bits carry left or right and
        /// win over the high 4 bits carrying up or down, so a value with Left in the low bits and
        /// Down in the high bits faces Left.
        /// </summary>
        protected FaceDirType MoveDirToFaceDir(DirType moveDir)
        {
            // Horizontal part first.
            switch ((DirType)((int)moveDir & 0x0F))
            {
                case DirType.Left: return FaceDirType.Left;
                case DirType.Right: return FaceDirType.Right;
            }
            // Vertical part only when there is no horizontal one.
            switch ((DirType)((int)moveDir & 0xF0))
            {
                case DirType.Up: return FaceDirType.Up;
                case DirType.Down: return FaceDirType.Down;
            }
            // No usable bits gives None.
            return FaceDirType.None;
        }

        /// <summary>
        /// アクションプログラムを変更する
        /// </summary>
        /// <param name="actionProgramData">変更するアクションプログラムデータ</param>
        public void ChangeActionProgram(ACPlayerEngine acPlayerEngine, ActionProgramData actionProgramData)
        {
            FaceDirType putdir;
            // Freeway programs leave the facing alone; the others face where the program moves.
            if (actionProgramData.Freeway) putdir = FaceDirType.None;
            else
            {
                // The facing is written through the setter, which also picks the status and
                // propagates to the children.
                putdir = this.MoveDirToFaceDir(actionProgramData.MoveDir);
                this.FaceDir = putdir;
            }
            // None asks SetActionProgramData to choose the direction itself, and true forces the
            // animation status to be picked again.
            this.SetActionProgramData(acPlayerEngine, actionProgramData, DirType.None, putdir, true);
        }

        /// <summary>
        /// アクションプログラムを変更する
        /// </summary>
        /// <param name="actionProgramData">変更するアクションプログラムデータ</param>
        private void SetActionProgramData(ACPlayerEngine acPlayerEngine, ActionProgramData actionProgramData)
        {
            DirType movedir;
            FaceDirType putdir;
            // Children and Freeway programs keep their current direction and facing when a branch
            // switches programs.
            if (this.parentAnimeGadgetLayoutObject != null || actionProgramData.Freeway)
            {
                movedir = this.MoveDir;
                putdir = this.FaceDir;
            }
            else
            {
                movedir = actionProgramData.MoveDir;
                // Position of the program's status in the current action's list, cast to a facing;
                // IndexOf gives -1 if the status is not found.
                putdir = (FaceDirType)this.AnimeActionData.AnimeStatusDataList.IndexOf(actionProgramData.AnimeStatusData);
                this.FaceDir = MoveDirToFaceDir(actionProgramData.MoveDir);
                // Programs without a jump speed, or whose status maps to None, face according to
                // their move direction.
                if (actionProgramData.JumpSpeed == 0f || putdir == FaceDirType.None) putdir = this.FaceDir;
            }
            // Always re-picks the animation, because setanm is true.
            this.SetActionProgramData(acPlayerEngine, actionProgramData, movedir, putdir, true);
        }

        /// <summary>
        /// 符号を取得する
        /// </summary>
        /// <param name="value">値</param>
        /// <returns>値が0なら0、それ以外は-1か1</returns>
        private static float Sign(float value)
        {
            // Zero keeps zero, so MoveDir2Accel gives no acceleration on an idle axis.
            if (value == 0f) return value;
            if (value < 0f) return -1f;
            return 1f;
        }

        /// <summary>
        /// 画面内調整
        /// </summary>
        /// <param name="rect">画面矩形</param>
        protected void AdjustLocation(Rectangle rect)
        {
            // Clamps the drawn rectangle (collision position plus base and frame offsets, with the
            // pattern size) inside rect, then turns it back into a Location.
            Vector2 offset = this.DrawBaseOffset;
            // The current frame's offset is part of where the sprite appears.
            Vector2 statusOffset = this.StatusData.GetDrawParam(this.FrameIndex, this.FrameTime).Offset;
            Vector2 collisionLocation = this.CollisionLocation + offset + statusOffset;
            Vector2 size = this.Size;

            // The left and top limits are applied first.
            if (collisionLocation.X < rect.Left) collisionLocation.X = rect.Left;
            // The right and bottom limits are applied last, so they win for an object larger than
            // the rectangle: with rect 0..100 and size 120, X becomes -20.
            if (collisionLocation.X + size.X > rect.Right) collisionLocation.X = rect.Right - size.X;
            if (collisionLocation.Y < rect.Top) collisionLocation.Y = rect.Top;
            if (collisionLocation.Y + size.Y > rect.Bottom) collisionLocation.Y = rect.Bottom - size.Y;

            // The offsets are removed again, so only Location changes.
            this.Location = collisionLocation - offset - statusOffset;
        }

        /// <summary>
        /// マップ外かどうか
        /// </summary>
        protected bool IsOutOfMap(ACPlayerEngine acPlayerEngine)
        {
            // Uses the drawn position (collision location plus base offset) and the pattern size
            // against the canvas size.
            Vector2 location = this.CollisionLocation;
            location += this.DrawBaseOffset;
            CanvasData canvas = acPlayerEngine.CurrentPlugInCanvas.SrcData;
            Vector2 size = Size;

            // Out horizontally only once the object is fully past the left edge, or its left edge
            // is past the right edge.
            if (location.X + size.X < 0f || canvas.Width < location.X) return true;
            if (canvas.Height < location.Y) return true;
            // The top edge counts only outside the Gravity plug-in, so a jump above the map top is
            // not out of the map there.
            if (acPlayerEngine.CurrentPlugInData.PlugInType != PlugInType.Gravity && location.Y + size.Y < 0f) return true;

            return false;
        }

        /// <summary>
        /// 近接確認用矩形
        /// </summary>
        /// <returns>近接確認用矩形</returns>
        private Vector4 GetNearCheckRect()
        {
            // Prefers the tile collision rectangle; without one, it uses the drawn pattern box.
            FrameData frameData = this.FrameData;
            if (null != frameData)
            {
                Vector4 collisionRect = this.GetCollisionRect(frameData.TileCollision);
                // An all-zero rectangle falls through to the pattern box.
                if (collisionRect != Vector4.Zero) return collisionRect;
            }

            // Pattern box at Location plus the base draw offset.
            return new Vector4(this.Location + this.DrawBaseOffset, this.Size.X, this.Size.Y);
        }

        /// <summary>
        /// ターゲットオブジェクトに対してこのオブジェクトが接触距離にいるかどうか
        /// </summary>
        /// <param name="targetGadgetObject">ターゲットオブジェクト</param>
        /// <param name="searchCnt">サーチ回数</param>
        /// <returns>接触距離にいたらtrue、いなかったらfalse</returns>
        public bool IsNear(AnimeGadgetLayoutObject targetGadgetObject, int searchCnt)
        {
            // The object's own box is stretched in its facing direction to searchCnt + 1 times its
            // size, then tested for overlap with the target's box.
            Vector4 targetcheckrect = targetGadgetObject.GetNearCheckRect();
            Vector4 checkrect = this.GetNearCheckRect();
            // A searchCnt of 0 still checks one box length: the object's own box.
            searchCnt++;
            switch (this.FaceDir)
            {
                // Stretching left or up keeps the far edge fixed. Example: X 100, width 32,
                // searchCnt 1 gives width 64 starting at 68, covering 68..132.
                case FaceDirType.Left:
                    {
                        float width = checkrect.Z;
                        checkrect.Z = checkrect.Z * searchCnt;
                        // The origin moves back by the added length.
                        checkrect.X -= checkrect.Z - width;
                        break;
                    }
                case FaceDirType.Up:
                    {
                        float height = checkrect.W;
                        checkrect.W = checkrect.W * searchCnt;
                        checkrect.Y -= checkrect.W - height;
                        break;
                    }
                // Stretching right or down only grows the size; the origin stays.
                case FaceDirType.Right:
                    checkrect.Z = checkrect.Z * searchCnt;
                    break;
                case FaceDirType.Down:
                    checkrect.W = checkrect.W * searchCnt;
                    break;
            }

            // Boxes that touch exactly at an edge still count as near; only a real gap rejects.
            if (targetcheckrect.X + targetcheckrect.Z < checkrect.X || checkrect.X + checkrect.Z < targetcheckrect.X) return false;
            if (targetcheckrect.Y + targetcheckrect.W < checkrect.Y || checkrect.Y + checkrect.W < targetcheckrect.Y) return false;

            return true;
        }

        /// <summary>
        ///作成データ決定
        /// </summary>
        /// <param name="createDatas">作成データ配列</param>
        /// <returns>作成するデータ</returns>
        private CreateData DecideCreateData(ACPlayerEngine acPlayerEngine, CreateData[] createDatas)
        {
            // Weighted random pick: each entry's Percent is its share, and a total below 100
            // leaves the rest as a chance of creating nothing.
            float max = 0f;
            foreach (CreateData createData in createDatas)
            {
                max += createData.Percent;
            }
            // Example: percents 30 and 20 sum to 50, which is raised to 100.
            if (max < 100) max = 100;

            // The random value is drawn against the total.
            float randomValue = acPlayerEngine.GetRandom(max);
            max = 0;
            foreach (CreateData createData in createDatas)
            {
                max += createData.Percent;
                // A value up to 30 picks the first entry, up to 50 the second, and anything above
                // gives null.
                if (randomValue <= max) return createData;
            }
            // Also the result for an empty array.
            return null;
        }

        /// <summary>
        /// 消滅処理
        /// </summary>
        protected void Destroy(ACPlayerEngine acPlayerEngine)
        {
            // On-death effects: explosion, spawned gadget, dropped item and score, all placed at
            // the collision position.
            DestroyParam destroyParam = this.AnimeGadgetData.DestroyParam;
            Vector2 location = this.CollisionLocation;

            // 爆発生成
            if (destroyParam.ExplosionGadgetData != null)
            {
                // A bomb damages everything through the engine before its explosion object is
                // created.
                if (destroyParam.Bomb) acPlayerEngine.SetDamageAll(this);
                // The explosion joins this layer with this object's family.
                this.ParentLayer.CreateGadget(acPlayerEngine, location, destroyParam.ExplosionGadgetData, this.FamilyId);
            }

            // ゲーム生成
            if (destroyParam.CreateGadget)
            {
                // The weighted pick can return null or another type, and the cast leaves null;
                // nothing spawns then.
                CreateGadgetData createGadgetData = this.DecideCreateData(acPlayerEngine, destroyParam.CreateGadgetDatas) as CreateGadgetData;
                if (createGadgetData != null)
                    this.ParentLayer.CreateGadget(acPlayerEngine, location, createGadgetData.GadgetData, this.FamilyId);
            }

            // アイテム生成
            if (destroyParam.CreateItem && (!destroyParam.TotalDestruction || (acPlayerEngine.CurrentPlugInCanvas.IsFamilyTotalDestruction(this))))
            {
                // Items drop only when enabled, and, with TotalDestruction, only once the engine
                // reports the whole family destroyed.
                CreateItemData createItemData = this.DecideCreateData(acPlayerEngine, destroyParam.CreateItemDatas) as CreateItemData;
                if (createItemData != null)
                    this.ParentLayer.CreateItem(acPlayerEngine, location, createItemData.ItemData);
            }

            // スコア
            acPlayerEngine.AddScore += destroyParam.Score;
        }

        /// <summary>
        /// 血族に対して解放する
        /// </summary>
        protected virtual void ReleaseFamily(ACPlayerEngine acPlayerEngine, bool release)
        {
            // Drops the after-image object.
            if (this.afterImageObject != null) this.afterImageObject = null;

            if (this.ChildAnimeGadgetLayoutObjects != null)
            {
                // Children are released depth-first, before their parent runs its own Destroy.
                for (int i = 0; i < this.ChildAnimeGadgetLayoutObjects.Length; i++)
                {
                    if (this.ChildAnimeGadgetLayoutObjects[i] != null)
                    {
                        // The same flag is passed down, so each child runs its own death effects
                        // when release is false.
                        this.ChildAnimeGadgetLayoutObjects[i].ReleaseFamily(acPlayerEngine, release);
                        // Released children go back to the engine's recycle pool, and their slots
                        // are emptied.
                        acPlayerEngine.AddRecycleObject(this.ChildAnimeGadgetLayoutObjects[i]);
                        this.ChildAnimeGadgetLayoutObjects[i] = null;
                    }
                }
            }

            // Death effects run only when release is false.
            if (!release) this.Destroy(acPlayerEngine);
        }

        /// <summary>
        /// 血族に対して解放する
        /// </summary>
        protected void ReleaseFamily(ACPlayerEngine acPlayerEngine)
        {
            // Quiet removal: the tree is released without explosions, drops or score.
            this.ReleaseFamily(acPlayerEngine, true);
        }

        /// <summary>
        /// ダメージ計算し終わったか
        /// </summary>
        /// <returns>終わっていたらtrue、終わっていなかったらfalse</returns>
        public bool CalcDamage()
        {
            // Damage is refused while blinking or invulnerable; otherwise the Damage flag is set
            // for this frame.
            if (!this.IsBlinkTime && !this.noDamage)
            {
                this.Damage = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// ダメージ計算し終わったか
        /// </summary>
        /// <param name="attackerObject">攻撃を加えたオブジェクト</param>
        /// <returns>終わっていたらtrue、終わっていなかったらfalse</returns>
        public virtual bool CalcDamage(ACPlayerEngine acPlayerEngine, AnimeGadgetLayoutObject attackerObject, bool checkAttack)
        {
            // The base ignores the attacker and checkAttack; subclasses can override this to apply
            // real damage.
            return this.CalcDamage();
        }

        /// <summary>
        /// ダメージ計算し終わったか
        /// </summary>
        /// <param name="attackerObject">攻撃を加えたオブジェクト</param>
        /// <returns>終わっていたらtrue、終わっていなかったらfalse</returns>
        public bool CalcDamage(ACPlayerEngine acPlayerEngine, AnimeGadgetLayoutObject attackerObject)
        {
            // Shorthand with checkAttack set to true.
            return this.CalcDamage(acPlayerEngine, attackerObject, true);
        }

        /// <summary>
        /// 点滅時間を設定する
        /// </summary>
        protected void SetBlinkTime(ACPlayerEngine acPlayerEngine)
        {
            // The BlinkTime memory is taken as seconds and converted to 100-nanosecond ticks: 1.5
            // gives 15,000,000 ticks.
            this.blinkTime = new TimeSpan((long)(acPlayerEngine.ProjectData.GetMemoryValue(MemoryType.BlinkTime) * 10000000.0f));
        }

        /// <summary>
        /// ぶつかった方向から壁に登れる向きかどうか
        /// </summary>
        /// <param name="movedir">移動方向</param>
        /// <param name="prevPutDir">前の向き</param>
        /// <returns>登れる向き</returns>
        protected FaceDirType GetPutDir(ACPlayerEngine acPlayerEngine, DirType movedir, FaceDirType prevPutDir)
        {
            // Outside Gravity, pure up or down movement faces that way.
            if (acPlayerEngine.CurrentPlugInData.PlugInType != PlugInType.Gravity)
            {
                if (movedir == DirType.Up) return FaceDirType.Up;
                if (movedir == DirType.Down) return FaceDirType.Down;
            }
            // Any direction carrying the Left or Right bits faces that side, including diagonals
            // in every plug-in.
            if ((movedir & DirType.Left) == DirType.Left) return FaceDirType.Left;
            if ((movedir & DirType.Right) == DirType.Right) return FaceDirType.Right;
            // Anything else keeps the previous facing.
            return prevPutDir;
        }

        /// <summary>
        /// MoveDirから増減方向を計算する
        /// </summary>
        protected virtual void MoveDir2Vec()
        {
            // Sets MoveVec per axis from the direction bits, using acceleration or fixed speed; an
            // axis without bits is left unchanged.
            MoveParam moveParam = this.SrcData.AnimeGadgetData.MoveParam;
            // Horizontal bits: Left gives a negative X and Right a positive one.
            switch ((DirType)((int)this.MoveDir & 0x0F))
            {
                case DirType.Left:
                    if (moveParam.UseAcceleration) this.MoveVec.X = -moveParam.Acceleration.X;
                    else this.MoveVec.X = -moveParam.Move.X;
                    break;
                case DirType.Right:
                    if (moveParam.UseAcceleration) this.MoveVec.X = moveParam.Acceleration.X;
                    else this.MoveVec.X = moveParam.Move.X;
                    break;
            }
            // Vertical bits: Up gives a negative Y, since screen Y grows downward.
            switch ((DirType)((int)this.MoveDir & 0xF0))
            {
                case DirType.Up:
                    if (moveParam.UseAcceleration) this.MoveVec.Y = -moveParam.Acceleration.Y;
                    else this.MoveVec.Y = -moveParam.Move.Y;
                    break;
                case DirType.Down:
                    if (moveParam.UseAcceleration) this.MoveVec.Y = moveParam.Acceleration.Y;
                    else this.MoveVec.Y = moveParam.Move.Y;
                    break;
            }
        }

        /// <summary>
        /// 子オブジェクトの進行方向を変更する
        /// </summary>
        /// <param name="movedir">進行方向</param>
        /// <param name="root">最上位から呼ばれたらtrue</param>
        private void SetChildMoveDir(ACPlayerEngine acPlayerEngine, DirType movedir, bool root)
        {
            // The caller's own direction is skipped; every descendant gets the direction, its move
            // vector and a matching facing.
            if (!root)
            {
                this.MoveDir = movedir;
                this.MoveDir2Vec();
                this.FaceDir = this.GetPutDir(acPlayerEngine, movedir, this.FaceDir);
            }

            // 子オブジェクト
            if (this.ChildAnimeGadgetLayoutObjects != null)
            {
                foreach (AnimeGadgetLayoutObject child in this.ChildAnimeGadgetLayoutObjects)
                {
                    // The recursion passes false, so each descendant updates itself.
                    if (child != null) child.SetChildMoveDir(acPlayerEngine, movedir, false);
                }
            }
        }

        /// <summary>
        /// 進行方向、向いている方向、アニメ行動番号をリセットする
        /// </summary>
        /// <param name="movedir">進行方向</param>
        /// <param name="putdir">向いている方向</param>
        /// <param name="bChange">向きを変更したらtrue、向きを変更しなかったらfalse</param>
        protected void SetNewDir(ACPlayerEngine acPlayerEngine, DirType movedir, FaceDirType putdir, bool bChange)
        {
            // The facing is rewritten when forced or when it differs from the requested one.
            if (bChange || this.FaceDir != putdir)
            {
                // The facing value is used as a status index.
                int idx = (int)putdir;
                // A facing with no matching status falls back to index 0.
                if (this.AnimeActionData.AnimeStatusDataList.Count <= idx) idx = 0;

                // 向きの変更があった場合だけ設定しなおし
                if (bChange || this.FaceDir != putdir)
                {
                    this.FaceDir = (FaceDirType)idx;
                }
            }

            // Axes without deceleration stop at once, before the new direction sets them again.
            if (this.SrcData.AnimeGadgetData.MoveParam.Reduce.X == 0f) MoveVec.X = 0f;
            if (this.SrcData.AnimeGadgetData.MoveParam.Reduce.Y == 0f) MoveVec.Y = 0f;
            // The setter also pushes the direction to every child.
            this.MoveDir = movedir;
            this.MoveDir2Vec();

            // 子オブジェクト
            this.SetChildMoveDir(acPlayerEngine, movedir, true);
        }

        /// <summary>
        /// Hook for reshaping the vertical velocity; the base returns it unchanged.
        /// </summary>
        protected virtual float CalcGravity(ACPlayerEngine acPlayerEngine, float jumpVec)
        {
            return jumpVec;
        }

        /// <summary>
        /// アクションプログラムを変更する
        /// </summary>
        /// <param name="actionProgramData">変更するアクションプログラムデータ</param>
        protected virtual void SetActionProgramData(ACPlayerEngine acPlayerEngine, ActionProgramData actionProgramData, DirType movedir, FaceDirType putdir, bool setanm)
        {
            // The previous direction and program decide below whether to move, how a jump carries
            // speed, and whether to re-pick the animation.
            DirType prevMoveDir = this.MoveDir;
            ActionProgramData prevActionProgramData = this.ActionProgramData;
            // A message shows only while the current program asks for it.
            this.Talk = false;

            // The setter may switch the animation and re-skin the children.
            this.ActionProgramData = actionProgramData;
            // A null program ends here; the object then stops updating, colliding and drawing.
            if (this.ActionProgramData == null) return;

            // アクションプログラム条件初期化
            this.actionProgramBranchConditionCnt = this.ActionProgramData.ActionProgramBranchConditionDatas.Length;
            // Binds the shared condition objects to this program's conditions, and clock and state
            // restart.
            for (int i = 0; i < this.actionProgramBranchConditionCnt; i++)
            {
                this.actionProgramBranchConditionObjects[i].SrcData = this.ActionProgramData.ActionProgramBranchConditionDatas[i];
                this.actionProgramBranchConditionObjects[i].Initialize(acPlayerEngine);
            }
            // Branch conditions measure time from this point.
            this.actionProgramTime = TimeSpan.Zero;

            // None means "choose": keep the current direction, or, unless Freeway, use the
            // program's.
            if (movedir == DirType.None)
            {
                movedir = this.MoveDir;
                if (!this.ActionProgramData.Freeway)
                {
                    // prevMoveDir is also overwritten, so a program with a direction always
                    // refreshes MoveVec below.
                    prevMoveDir = movedir = this.ActionProgramData.MoveDir;
                }
            }

            // Programs aimed at the player face the player in one of eight directions.
            if (this.ActionProgramData.ToPlayer && acPlayerEngine.PlayerGadgetLayoutObject != null) movedir = this.GetTargetDir(acPlayerEngine.PlayerGadgetLayoutObject);
            FaceDirType prevputdir = this.FaceDir;

            int idx;
            // Children use the facing they were given as the status index.
            if (this.parentAnimeGadgetLayoutObject != null) idx = (int)putdir;
            else
            {
                // Freeway root objects take the index from the program's status unless a facing
                // was supplied.
                if (this.ActionProgramData.Freeway)
                {
                    if (putdir == FaceDirType.None)
                    {
                        // The index of the program's status in the list stands for a facing.
                        idx = this.AnimeActionData.AnimeStatusDataList.IndexOf(this.ActionProgramData.AnimeStatusData);
                        // With no direction yet, one is taken from that status index.
                        if (movedir == DirType.None)
                        {
                            switch (idx)
                            {
                                case (int)FaceDirType.Right:
                                    movedir = DirType.Right;
                                    break;
                                case (int)FaceDirType.Left:
                                    movedir = DirType.Left;
                                    break;
                                case (int)FaceDirType.Down:
                                    movedir = DirType.Down;
                                    break;
                                case (int)FaceDirType.Up:
                                    movedir = DirType.Up;
                                    break;
                            }
                        }
                        // The field is written directly, bypassing the setter: no status change
                        // and no propagation to the children.
                        if (this.FaceDir == FaceDirType.None && idx < (int)FaceDirType.Count) this.faceDir = (FaceDirType)idx;
                    }
                    else idx = (int)putdir;
                }
                else idx = this.AnimeActionData.AnimeStatusDataList.IndexOf(this.ActionProgramData.AnimeStatusData);
            }

            // The setter pushes the direction down the child tree.
            this.MoveDir = movedir;
            // Percent to factor: 150 gives 1.5.
            this.moveSpeed = this.ActionProgramData.MoveSpeed / 100f;
            Vector2 prevvec = this.MoveVec;
            MoveParam moveParam = this.SrcData.AnimeGadgetData.MoveParam;
            // Axes without deceleration drop their old velocity; the others keep it, so it can
            // decay.
            if (moveParam.Reduce.X == 0f) this.MoveVec.X = 0f;
            if (moveParam.Reduce.Y == 0f) this.MoveVec.Y = 0f;
            // MoveVec is refreshed only if a direction existed before or the program aims at the
            // player.
            if (prevMoveDir != DirType.None || this.ActionProgramData.ToPlayer) this.MoveDir2Vec();
            // Percent to factor, used for the jump height below.
            this.jumpSpeed = this.ActionProgramData.JumpSpeed / 100f;
            // A jump keeps the previous horizontal velocity (zero if there was no direction) and
            // starts rising.
            if (this.ActionProgramData.Jump)
            {
                // Without a previous direction, the jump goes straight up.
                if (prevMoveDir == DirType.None) prevvec.X = 0f;
                this.MoveVec.X = prevvec.X;
                // Example: JumpPower 8 and JumpSpeed 150 give JumpVec -12.
                this.JumpVec = -moveParam.JumpPower * this.jumpSpeed;
                this.Jump = true;
            }

            // 子オブジェクトの進行方向を設定
            this.SetChildMoveDir(acPlayerEngine, this.MoveDir, true);

            // The two callers in this class pass true. With false, the status is re-picked only
            // when the facing index or the animation changed.
            if (!setanm)
            {
                if (prevputdir != putdir)
                {
                    // An index past the list end falls back to 0.
                    if (idx >= this.AnimeActionData.AnimeStatusDataList.Count) idx = 0;
                    if ((int)prevputdir != idx) setanm = true;
                }
                // A different animation always re-picks the status.
                if (prevActionProgramData.AnimeActionData != this.ActionProgramData.AnimeActionData) setanm = true;
            }

            // Defaults to the program's own status; when re-picking, the facing index chooses
            // among the action's statuses if it is in range.
            ACTKoolData.Animation.StatusData animeStatusData = this.ActionProgramData.AnimeStatusData;
            // An index out of range, such as -1 from IndexOf, keeps the program's status.
            if (setanm && (0 <= idx && idx < this.AnimeActionData.AnimeStatusDataList.Count))
                animeStatusData = this.AnimeActionData.AnimeStatusDataList[idx];
            this.StatusData = animeStatusData;

            // メッセージ表示
            if (this.ActionProgramData.ShowMessage) this.Talk = true;

            // アイテム譲渡
            if (this.ActionProgramData.TransferItem)
            {
                // プレイヤーがいない場合は何もしない
                if (acPlayerEngine.PlayerGadgetLayoutObject != null) 
                    acPlayerEngine.PlayerGadgetLayoutObject.AddItem(acPlayerEngine, this.ActionProgramData.TransferItemData);
            }

            // メモリ操作
            if (this.ActionProgramData.ChangeMemory && this.ActionProgramData.ChangeMemoryItem != null)
            {
                // Plus adds to the current value, Initialize uses the item's initial value, Copy
                // copies another memory, and other types store the program's value. Example: value
                // 5 with current 10 under Plus gives 15.
                float value = this.ActionProgramData.ChangeMemoryValue;
                // The switch decides which source the new memory value comes from.
                switch (this.ActionProgramData.ChangeType)
                {
                    case MemoryChangeType.Plus:
                        value += this.ActionProgramData.ChangeMemoryItem.Value;
                        break;
                    case MemoryChangeType.Initialize:
                        value = this.ActionProgramData.ChangeMemoryItem.Init;
                        break;
                    case MemoryChangeType.Copy:
                        value = this.ActionProgramData.CopyMemoryItem.Value;
                        break;
                }
                // The memory item is written in place.
                this.ActionProgramData.ChangeMemoryItem.Value = value;
            }

            // スイッチ操作
            if (this.ActionProgramData.ChangeSwitch && this.ActionProgramData.ChangeSwitchItem != null) this.ActionProgramData.ChangeSwitchItem.On = ActionProgramData.ChangeSwitchOn;
            
            // 攻撃
            if (this.ActionProgramData.Attack && this.AnimeGadgetData.ShotParam.UseShot && this.ActionProgramData.AttackIndex >= 0 && this.ActionProgramData.AttackIndex < this.AnimeGadgetData.ShotParam.ShotDatas.Length)
            {
                // The attack index is bounds-checked above, so a bad index fires nothing.
                this.attackDataList[this.ActionProgramData.AttackIndex].Attack(acPlayerEngine);
            }

            // ボイス
            if (this.ActionProgramData.PlaySE && this.ActionProgramData.PlaySEItem != null) acPlayerEngine.PlaySE(this.ActionProgramData.PlaySEItem);

            // BGM変更
            if (this.ActionProgramData.ChangeBGM && this.ActionProgramData.ChangeBGMItem != null) acPlayerEngine.PlayBGM(this.ActionProgramData.ChangeBGMItem);

            // ロックオンをする
            if (this.ActionProgramData.TouchLockOn) this.SetLockOn = true;

            // 存在消滅
            if (this.ActionProgramData.Destroy) this.Death = true;
        }

        /// <summary>
        /// ターゲットになる敵のアニメゲームイベント
        /// </summary>
        /// <param name="animeGadgetLayoutObject"></param>
        /// <param name="lockon"></param>
        /// <returns></returns>
        private AnimeGadgetLayoutObject GetTargetEnemy(ACPlayerEngine acPlayerEngine, AnimeGadgetLayoutObject animeGadgetLayoutObject, bool lockon)
        {
            // 味方なら処理しない
            if (animeGadgetLayoutObject == null) return null;
            // Player-group objects and their children are never targets.
            if (animeGadgetLayoutObject.PlayerGroup) return null;

            // 子オブジェクトを処理する
            if (animeGadgetLayoutObject.ChildAnimeGadgetLayoutObjects != null)
            {
                foreach (AnimeGadgetLayoutObject childAnimeGadgetLayoutObject in animeGadgetLayoutObject.ChildAnimeGadgetLayoutObjects)
                {
                    AnimeGadgetLayoutObject retAnimeGadgetLayoutObject = this.GetTargetEnemy(acPlayerEngine, childAnimeGadgetLayoutObject, lockon);
                    if (retAnimeGadgetLayoutObject != null) return retAnimeGadgetLayoutObject;
                }
            }

            // 当たり判定無効フラグ
            if (animeGadgetLayoutObject.HitSkip || animeGadgetLayoutObject.ActionProgramData == null || !animeGadgetLayoutObject.Show) return null;

            // アニメ情報データ存在せず
            if (animeGadgetLayoutObject.AnimeInfoData == null) return null;

            // With lockon, only objects marked LockOn qualify.
            if (lockon && !animeGadgetLayoutObject.LockOn) return null;

            FrameData animeGadgetLayoutObjectFrameData = animeGadgetLayoutObject.FrameData;
            // The frame must have its gadget collision enabled.
            if (animeGadgetLayoutObjectFrameData == null || !animeGadgetLayoutObjectFrameData.GadgetCollision.Check) return null;
            // The target has to be in the engine's active camera area.
            if (!acPlayerEngine.IsCameraActive(animeGadgetLayoutObject.CollisionLocation)) return null;

            return animeGadgetLayoutObject;
        }

        /// <summary>
        /// ターゲットになる敵のアニメゲームイベント
        /// </summary>
        /// <param name="lockon"></param>
        /// <returns></returns>
        public AnimeGadgetLayoutObject GetTargetEnemy(ACPlayerEngine acPlayerEngine, bool lockon)
        {
            // プレイヤー以外の場合はプレイヤーを狙う
            if (!this.PlayerGroup) return acPlayerEngine.PlayerGadgetLayoutObject;

            // The first qualifying object in list order is returned, not the nearest; the children
            // of each object are searched before the object itself.
            foreach (AnimeGadgetLayoutObject animeGadgetLayoutObject in this.ParentLayer.AnimeGadgetObjectList)
            {
                if (animeGadgetLayoutObject == this) continue;

                AnimeGadgetLayoutObject retAnimeGadgetLayoutObject = this.GetTargetEnemy(acPlayerEngine, animeGadgetLayoutObject, lockon);
                if (retAnimeGadgetLayoutObject != null) return retAnimeGadgetLayoutObject;
            }

            // Null when nothing qualifies.
            return null;
        }


        /// <summary>
        /// Converts an Atan2 angle (0 = +X, Y down) to this class's convention: 0 up, 90 right, 180
        /// down, 270 left. Examples: -90 becomes 0, and 0 becomes 90.
        /// </summary>
        public static float ConvertAngle(float angle)
        {
            // Shifts by a quarter turn, then wraps into 0..360.
            angle += 90f;
            while (angle < 0f) angle += 360f;
            while (360f <= angle) angle -= 360f;
            return angle;
        }

        /// <summary>
        /// 座標から角度に変換する
        /// </summary>
        /// <param name="location1"></param>
        /// <param name="location2"></param>
        /// <returns></returns>
        public static float Target2Angle(Vector2 location1, Vector2 location2)
        {
            // アークタンジェント(Y成分、X成分)
            // -180～180度がでるので、それを0～360度に変換する
            float angle = MathHelper.ToDegrees((float)Math.Atan2(location2.Y - location1.Y, location2.X - location1.X));
            // Example: a target at (+10,+10) from the source gives Atan2 45 degrees, which becomes
            // 135.
            return ConvertAngle(angle);
        }

        /// <summary>
        /// Inverse of the angle convention: gives a unit vector with Y downward.
        /// </summary>
        public static Vector2 Angle2Vec(float angle)
        {
            Vector2 retVector = Vector2.Zero;
            // Exact quadrant angles return exact axis vectors, with no floating-point error.
            if (angle == 0f) retVector.Y = -1f;
            else if (angle == 90f) retVector.X = 1f;
            else if (angle == 180f) retVector.Y = 1f;
            else if (angle == 270f) retVector.X = -1f;
            else
            {
                // Undoes the quarter-turn offset: 45 becomes -45, which wraps to 315.
                angle -= 90f;
                while (angle < 0f) angle += 360f;
                while (360f <= angle) angle -= 360f;

                // cos and sin of 315 degrees give about (0.707, -0.707), up and to the right.
                float radian = MathHelper.ToRadians(angle);
                retVector.X = (float)Math.Cos(radian);
                retVector.Y = (float)Math.Sin(radian);
            }
            return retVector;

        }

        /// <summary>
        /// Eight-way direction to angle in 45-degree steps. Any other value, None included, maps to
        /// 0, which is up.
        /// </summary>
        public static float MoveDir2Angle(DirType movedir)
        {
            switch (movedir)
            {
                case DirType.Up: return 0f;
                case DirType.RightUp: return 45f;
                case DirType.Right: return 90f;
                case DirType.RightDown: return 135f;
                case DirType.Down: return 180f;
                case DirType.LeftDown: return 225f;
                case DirType.Left: return 270f;
                case DirType.LeftUp: return 315f;
            }
            // Default for unmatched directions.
            return 0f;
        }

        /// <summary>
        /// ターゲットの方向
        /// </summary>
        /// <param name="targetObj">ターゲットオブジェクト</param>
        public DirType GetTargetDir(AnimeGadgetLayoutObject targetObj)
        {
            // Chooses the eight-way direction whose 45-degree sector holds the angle to the
            // target.
            float angle = Target2Angle(this.CollisionLocation, targetObj.CollisionLocation);

            // Each sector is centered on its direction: 135 falls in 112.5..157.5 and gives
            // RightDown.
            if (22.5f <= angle && angle < 67.5f) return DirType.RightUp;
            if (67.5f <= angle && angle < 112.5f) return DirType.Right;
            if (112.5f <= angle && angle < 157.5f) return DirType.RightDown;
            if (157.5f <= angle && angle < 202.5f) return DirType.Down;
            if (202.5f <= angle && angle < 247.5f) return DirType.LeftDown;
            if (247.5f <= angle && angle < 292.5f) return DirType.Left;
            if (292.5f <= angle && angle < 337.5f) return DirType.LeftUp;
            // Angles from 337.5 up to 360, and below 22.5, mean Up.
            return DirType.Up;
        }

        /// <summary>
        /// 子オブジェクトを直下に移動させる
        /// </summary>
        /// <param name="connectIdx">コネクト番号</param>
        protected void DisconnectChild(ACPlayerEngine acPlayerEngine, int connectIdx)
        {
            // An empty slot means nothing to do.
            AnimeGadgetLayoutObject removeChild = this.ChildAnimeGadgetLayoutObjects[connectIdx];
            if (removeChild == null) return;

            // The slot is cleared before the release, so the parent no longer reaches the child
            // during its teardown.
            this.ChildAnimeGadgetLayoutObjects[connectIdx] = null;

            // Quiet release with no death effects, then back to the engine pool.
            removeChild.ReleaseFamily(acPlayerEngine);
            acPlayerEngine.AddRecycleObject(removeChild);
        }

        /// <summary>
        /// 弾オブジェクトを生成する
        /// </summary>
        /// <param name="attackData">素となった弾データ</param>
        /// <param name="turretData">砲台データ</param>
        /// <returns>作成された弾オブジェクト</returns>
        private BulletAnimeGadgetLayoutObject CreateBullet(ACPlayerEngine acPlayerEngine, AttackData attackData, TurretData turretData, int createIdx, int optionIdx)
        {
            // A shot without gadget data makes no bullet.
            ShotData shotData = attackData.ShotData;
            if (shotData.AnimeGadgetData == null) return null;

            // オプションフラグ
            bool isOption = optionIdx >= 0;

            int connectIdx = shotData.ConnectIndex;
            BulletAnimeGadgetLayoutObject bulletAnimeGadgetLayoutObject;
            // Child bullets ride on a connect slot of the shooter; option copies never do.
            if (shotData.Child)
            {
                // Option fire does not make child bullets.
                if (isOption) return null;

                // 親に居たらリセットしてそのまま返す
                bulletAnimeGadgetLayoutObject = this.ChildAnimeGadgetLayoutObjects[connectIdx] as BulletAnimeGadgetLayoutObject;
                // A bullet of the same data already on the slot is returned as is, without the
                // final Initialize.
                if (bulletAnimeGadgetLayoutObject != null && bulletAnimeGadgetLayoutObject.AnimeGadgetData == attackData.ShotData.AnimeGadgetData) return bulletAnimeGadgetLayoutObject;

                // 居なかったら直下に吐き出して新規で生成する
                this.DisconnectChild(acPlayerEngine, connectIdx);

                // A pooled bullet is set up with this object as its parent and stored on the slot.
                bulletAnimeGadgetLayoutObject = acPlayerEngine.GetBulletAnimeGadgetLayoutObject();
                bulletAnimeGadgetLayoutObject.Initialize(this, attackData, turretData, isOption);
                // The slot now holds the new bullet.
                this.ChildAnimeGadgetLayoutObjects[connectIdx] = bulletAnimeGadgetLayoutObject;
            }
            else
            {
                // 直下に発射
                // 子キャラの正面に作る
                if (isOption)
                {
                    // Option bullets come from the player's after-image, not from this object.
                    PlayerAnimeGadgetLayoutObject player = acPlayerEngine.PlayerGadgetLayoutObject;
                    if (player == null) return null;

                    AfterImageAnimeLayoutObject afterImage = player.afterImageObject;
                    // Nothing is made if the player has no after-image or fewer images than
                    // optionIdx requires.
                    if (afterImage == null || player.DrawAfterImageCount <= optionIdx) return null;

                    // 残像とキャンバスの兼ね合いの内容に変えておく
                    StatusData afterStatusData = afterImage.StatusData;
                    FrameData afterFrameData = afterImage.FrameData;
                    int afterFrameIndex = afterImage.FrameIndex;
                    TimeSpan afterFrameTime = afterImage.FrameTime;
                    Vector2 afterImageDrawBaseOffset = afterImage.DrawBaseOffset;
                    Vector2 size = afterImage.Size;
                    // The history position of that image, stepped the same way Draw steps it.
                    Vector2 afterImageVec = player.GetAfterImageLocation(optionIdx);
                    // Adds the after-image frame's draw offset and base offset, as is done for the
                    // body.
                    afterImageVec += afterStatusData.GetDrawOffset(afterFrameIndex, afterFrameTime) + afterImageDrawBaseOffset;
                    // The connect point is a percentage of the after-image's pattern size.
                    Vector2 offsetPercent = afterStatusData.GetConnectOffsetPercent(afterFrameIndex, connectIdx, afterFrameTime);
                    afterImageVec.X += offsetPercent.X * size.X / 100f;
                    afterImageVec.Y += offsetPercent.Y * size.Y / 100f;

                    bulletAnimeGadgetLayoutObject = acPlayerEngine.GetBulletAnimeGadgetLayoutObject();
                    bulletAnimeGadgetLayoutObject.Initialize(afterImageVec, this, attackData, turretData, isOption);
                }
                else
                {
                    // A normal bullet starts at this object's connect point for the current frame.
                    Vector2 location = this.StatusData.GetDrawOffset(this.FrameIndex, this.FrameTime) + this.DrawBaseOffset;
                    location += this.CollisionLocation;
                    // Connect percentages scale with the pattern size.
                    Vector2 offsetPercent = this.StatusData.GetConnectOffsetPercent(this.FrameIndex, connectIdx, this.FrameTime);
                    Vector2 size = this.Size;
                    location.X += offsetPercent.X * size.X / 100f;
                    location.Y += offsetPercent.Y * size.Y / 100f;

                    bulletAnimeGadgetLayoutObject = acPlayerEngine.GetBulletAnimeGadgetLayoutObject();
                    bulletAnimeGadgetLayoutObject.Initialize(location, this, attackData, turretData, isOption);
                }
                // Free bullets are added to their layer's draw list themselves; child bullets are
                // drawn by their parent.
                bulletAnimeGadgetLayoutObject.ParentLayer.AddDrawObject(bulletAnimeGadgetLayoutObject);
            }
            // createIdx is the bullet's position in its volley.
            bulletAnimeGadgetLayoutObject.Initialize(acPlayerEngine, createIdx);
            return bulletAnimeGadgetLayoutObject;
        }

        /// <summary>
        /// 弾オブジェクトを生成する
        /// </summary>
        /// <param name="attackData">素となった弾データ</param>
        /// <param name="turretData">砲台データ</param>
        /// <returns>作成された弾オブジェクト</returns>
        private BulletAnimeGadgetLayoutObject CreateBullet(ACPlayerEngine acPlayerEngine, AttackData attackData, TurretData turretData, int createIdx)
        {
            // -1 marks a normal, non-option bullet.
            return this.CreateBullet(acPlayerEngine, attackData, turretData, createIdx, -1);
        }

        /// <summary>
        /// アニメゲームイベントデータから直下にアニメゲームイベント オブジェクトを新生成し返す
        /// </summary>
        /// <param name="connectIdx">コネクト番号</param>
        /// <param name="animeGadgetData">アニメゲームイベントデータ</param>
        protected AnimeGadgetLayoutObject CreateNewGadgetConnectChild(ACPlayerEngine acPlayerEngine, int connectIdx, AnimeGadgetData animeGadgetData)
        {
            // Null data leaves the slot unchanged and returns null.
            if (animeGadgetData == null) return null;

            // 親に居たらリセットしてそのまま返す
            AnimeGadgetLayoutObject retAnimeGadgetLayoutObject = this.ChildAnimeGadgetLayoutObjects[connectIdx];
            // A slot that already holds a child with this data is reused as is.
            if (retAnimeGadgetLayoutObject != null && retAnimeGadgetLayoutObject.AnimeGadgetData == animeGadgetData)
                return retAnimeGadgetLayoutObject;

            // 居なかったら直下に吐き出して新規で生成する
            this.DisconnectChild(acPlayerEngine, connectIdx);

            // A different child is released first; then a pooled object is set up.
            retAnimeGadgetLayoutObject = acPlayerEngine.GetNonPlayerAnimeGadgetLayoutObject();
            // Sets up the data, joins this object's layer and family, and records the parent
            // links.
            retAnimeGadgetLayoutObject.Initialize(animeGadgetData, this);
            // The slot is filled before the engine initialization, so the child is already in
            // place while it builds its own children.
            this.ChildAnimeGadgetLayoutObjects[connectIdx] = retAnimeGadgetLayoutObject;
            // Runs the child's full setup, which can create grandchildren.
            retAnimeGadgetLayoutObject.Initialize(acPlayerEngine);

            return retAnimeGadgetLayoutObject;
        }

        /// <summary>
        /// アニメゲームイベント レイアウトレイヤを変更する
        /// </summary>
        /// <param name="plugInCanvas">プラグインキャンバス</param>
        /// <param name="layerIdx">レイヤ番号</param>
        public void ChangeCanvas(PlugInCanvasObject plugInCanvas, int layerIdx)
        {
            // Moves this object to the layer of the new canvas, and the children follow
            // recursively.
            this.ParentLayer = plugInCanvas.CanvasLayerObjects[layerIdx];

            if (this.ChildAnimeGadgetLayoutObjects == null) return;

            foreach (AnimeGadgetLayoutObject animeGadgetLayoutObject in this.ChildAnimeGadgetLayoutObjects)
            {
                if (animeGadgetLayoutObject == null) continue;

                int changeLayerIdx;
                // Children with UseMyLayer keep their own layer index on the new canvas; the
                // others follow the parent's index.
                if (animeGadgetLayoutObject.AnimeGadgetData.CreateParam.UseMyLayer) changeLayerIdx = animeGadgetLayoutObject.ParentLayer.LayerIdx;
                else changeLayerIdx = layerIdx;

                // Each child passes its choice on to its own children.
                animeGadgetLayoutObject.ChangeCanvas(plugInCanvas, changeLayerIdx);
            }
        }

        /// <summary>
        /// 画面外にいるかどうか
        /// </summary>
        /// <returns>true：アクティブ化していて画面外にいる、false：アクティブ化していない</returns>
        public bool IsOutOfCamera(ACPlayerEngine acPlayerEngine)
        {
            // Inactive objects always report false.
            if (this.Active)
            {
                Vector2 size;
                if (this.AnimeInfoData == null) size = Vector2.Zero;
                else size = new Vector2(this.AnimeInfoData.PatternWidth, this.AnimeInfoData.PatternHeight);

                // The margin starts at the pattern size.
                Vector2 margin = size;

                if (!this.SrcData.AnimeGadgetData.CreateParam.AlwaysActivity)
                {
                    PlugInData plugInData = acPlayerEngine.CurrentPlugInData;
                    // Objects that are not always active get ActivityCameraRange more tiles: a
                    // 32x32 pattern with range 2 and 16-pixel tiles gives a 64x64 margin.
                    margin += new Vector2(this.SrcData.AnimeGadgetData.CreateParam.ActivityCameraRange * plugInData.TileWidth, this.SrcData.AnimeGadgetData.CreateParam.ActivityCameraRange * plugInData.TileHeight);
                }

                // True when the engine reports the position, with this size and margin, outside
                // the camera's active area.
                return !acPlayerEngine.IsCameraActive(this.CollisionLocation, size, margin);
            }
            // Reached for inactive objects only.
            return false;
        }

        /// <summary>
        /// 文字列化メソッドのオーバーライド
        /// </summary>
        /// <returns>オブジェクトの中身 : 描画座標</returns>
        public override string ToString()
        {
            // Without gadget data the default text is used.
            if (this.AnimeGadgetData == null) return base.ToString();
            // Shows the gadget data, then Location, then collision position.
            return string.Format("{0}:({1}, {2}):({3}, {4})", this.AnimeGadgetData.ToString(), this.Location.X, this.Location.Y, this.CollisionLocation.X, this.CollisionLocation.Y);
        }

        /// <summary>
        /// State for one shot definition: its turrets (concurrent volleys), the current firing
        /// angle, the angle step between bullets, and the wiper counter.
        /// </summary>
        public class AttackData
        {
            private List<TurretData> turretDataList;

            private AnimeGadgetLayoutObject gunnerObject;

            private ShotData shotData;

            /// <summary>
            /// Degrees in the same convention as MoveDir2Angle (0 up, clockwise).
            /// </summary>
            private float angle;

            /// <summary>
            /// Angle between neighboring bullets of a spread.
            /// </summary>
            private float step;

            /// <summary>
            /// Countdown used by NextWiper to reverse the sweep.
            /// </summary>
            private int counter;

            public AnimeGadgetLayoutObject GunnerObject
            {
                get
                {
                    return this.gunnerObject;
                }

                private set
                {
                    this.gunnerObject = value;
                }
            }

            public ShotData ShotData
            {
                get
                {
                    return this.shotData;
                }

                private set
                {
                    this.shotData = value;
                }
            }

            public float Angle
            {
                get
                {
                    return this.angle;
                }

                set
                {
                    this.angle = value;
                }
            }

            public float Step
            {
                get
                {
                    return this.step;
                }

                set
                {
                    this.step = value;
                }
            }

            public int Counter
            {
                get
                {
                    return this.counter;
                }

                set
                {
                    this.counter = value;
                }
            }

            /// <summary>
            /// コンストラクタ
            /// </summary>
            public AttackData()
            {
            }

            /// <summary>
            /// 初期化
            /// </summary>
            /// <param name="gunnerObject">砲主のオブジェクト</param>
            /// <param name="shotData">弾データ</param>
            public void Initialize(AnimeGadgetLayoutObject gunnerObject, ShotData shotData)
            {
                this.GunnerObject = gunnerObject;
                this.ShotData = shotData;
                this.Angle = shotData.Angle;
                // Spreads 2 * Range over CreateCount - 1 gaps: Range 30 with 5 bullets gives a
                // step of 15. Otherwise Step keeps whatever value it had.
                if (shotData.Range != 0f && 1 < this.ShotData.CreateCount) this.Step = (shotData.Range * 2) / (this.ShotData.CreateCount - 1);
                // One turret per allowed concurrent volley; the list only grows.
                if (this.turretDataList == null) this.turretDataList = new List<TurretData>(this.ShotData.AttackCount);
                while (this.turretDataList.Count < this.ShotData.AttackCount)
                {
                    this.turretDataList.Add(new TurretData());
                }
                // Every turret starts idle.
                for (int i = 0; i < this.ShotData.AttackCount; i++)
                {
                    this.turretDataList[i].Initialize();
                }
            }

            /// <summary>
            /// 攻撃管理
            /// </summary>
            /// <param name="isOption">オプションフラグ</param>
            /// <param name="elapsedGameTime">ゲーム時間</param>
            public void Update(ACPlayerEngine acPlayerEngine, bool isOption, TimeSpan elapsedGameTime)
            {
                // Only the first AttackCount turrets run.
                for (int i = 0; i < this.ShotData.AttackCount; i++) this.turretDataList[i].Update(acPlayerEngine, this, isOption, elapsedGameTime);
            }

            /// <summary>
            /// 弾データのスイッチが/ONの時弾を生成する
            /// </summary>
            public void Attack(ACPlayerEngine acPlayerEngine)
            {
                // A shot without a bullet gadget is ignored.
                if (this.ShotData.AnimeGadgetData == null) return;

                TurretData attackableTurret = null;
                // The first idle turret takes the volley.
                for (int i = 0; i < this.ShotData.AttackCount; i++)
                {
                    if (!this.turretDataList[i].Shooting)
                    {
                        attackableTurret = this.turretDataList[i];
                        break;
                    }
                }
                // With every turret busy, the fire request is dropped.
                if (attackableTurret == null) return;

                // 攻撃可能な砲台ならば弾データを渡す
                attackableTurret.Initialize(this.ShotData);

                // 角度をリセット
                this.Angle = MoveDir2Angle(this.GunnerObject.MoveDir);

                // The angle defaults to the shooter's movement direction. Angle shots use their
                // fixed angle, and LockOn shots aim at the target, keeping the movement angle if
                // there is none.
                switch (ShotData.DirType)
                {
                    case ACTKoolData.PlugIn.AnimeGadgetParam.ShotDirType.Angle:
                        this.Angle = this.ShotData.Angle;
                        break;

                    case ACTKoolData.PlugIn.AnimeGadgetParam.ShotDirType.LockOn:
                        // Searches without the lockon requirement.
                        AnimeGadgetLayoutObject targetObj = this.GunnerObject.GetTargetEnemy(acPlayerEngine, false);
                        if (targetObj != null) this.Angle = AnimeGadgetLayoutObject.Target2Angle(this.GunnerObject.CollisionLocation, targetObj.CollisionLocation);
                        break;
                }

                // Wiper shots start their sweep counter.
                switch (this.ShotData.TurretType)
                {
                    case ACTKoolData.PlugIn.AnimeGadgetParam.ShotTurretType.Wiper:
                        // Example: 8 bullets give a counter of 3.
                        this.Counter = (ShotData.CreateCount / 4) + 1;
                        break;
                }
            }

            /// <summary>
            /// 角度カウントを処理する
            /// </summary>
            public void NextWiper()
            {
                // Called once per wiper step: counts down, reverses at zero, then steps the angle.
                this.Counter--;
                // With 8 bullets and step 15, the angle moves +15 twice, then the counter resets
                // to 4 and the step turns to -15.
                if (this.Counter == 0)
                {
                    this.Counter = this.ShotData.CreateCount / 2;
                    this.Step = -this.Step;
                }
                // The step is applied after any reversal.
                this.Angle += this.Step;
            }

            /// <summary>
            /// 弾廃棄
            /// </summary>
            /// <param name="turretData">砲台データ</param>
            public void ReleaseBullet(TurretData turretData)
            {
                // Counts one bullet of the volley as finished.
                turretData.ReleaseBullet(this.ShotData.CreateCount);
            }

            /// <summary>
            /// 終了
            /// </summary>
            public void ReleaseBulletAll()
            {
                // Marks all turrets idle.
                for (int i = 0; i < this.ShotData.AttackCount; i++)
                {
                    this.turretDataList[i].ReleaseBulletAll();
                }
            }
        }

        /// <summary>
        /// One volley in progress: bullets still to create, bullets finished, time since the last
        /// emission, and whether the turret is busy.
        /// </summary>
        public class TurretData
        {
            /// <summary>
            /// Bullets left to create in this volley; Update does nothing at zero.
            /// </summary>
            private int createCount;
            /// <summary>
            /// Bullets of this volley that have been released; it frees the turret at CreateCount.
            /// </summary>
            private int deadCount;
            /// <summary>
            /// Time since the last emission, compared with the shot's interval.
            /// </summary>
            private TimeSpan timer;
            /// <summary>
            /// Busy flag checked by AttackData.Attack.
            /// </summary>
            private bool shooting;

            public bool Shooting
            {
                get
                {
                    return this.shooting;
                }

                private set
                {
                    this.shooting = value;
                }
            }

            public void Initialize()
            {
                // Idle and empty.
                this.Shooting = false;
                this.createCount = 0;
            }

            public void Initialize(ShotData shotData)
            {
                // Busy with a full volley to create.
                this.Shooting = true;
                this.createCount = shotData.CreateCount;
                this.deadCount = 0;
                // The timer starts at the interval, so the first Update fires at once: 0.25 s
                // becomes 2,500,000 ticks.
                this.timer = new TimeSpan((long)(shotData.Interval * 10000000.0f));
            }

            /// <summary>
            /// 砲台の管理
            /// </summary>
            /// <param name="attackData">攻撃データ</param>
            /// <param name="isOption">オプションフラグ</param>
            /// <param name="elapsedGameTime">ゲーム時間</param>
            public void Update(ACPlayerEngine acPlayerEngine, AttackData attackData, bool isOption, TimeSpan elapsedGameTime)
            {
                // 生成数がなかったら消す
                if (createCount == 0) return;

                // The turret paces its emissions by the shot data.
                ShotData shotData = attackData.ShotData;

                // Elapsed time is added to the timer.
                timer += elapsedGameTime;
                // Emits when the interval has passed.
                if (timer.TotalSeconds >= shotData.Interval)
                {
                    // The timer goes back to zero, and any time beyond the interval is dropped.
                    timer = TimeSpan.Zero;

                    // ウェーブだった場合はウェーブの処理をする
                    int loop = shotData.Interval == 0f ? shotData.CreateCount : 1;
                    // The index of the next bullet in the volley: 5 total with 3 left gives 2. An
                    // interval of 0 emits the whole volley in one update.
                    int baseIdx = shotData.CreateCount - this.createCount;
                    // One bullet per interval, or all of them at once when the interval is 0.
                    for (int i = 0; i < loop; i++)
                    {
                        // 角度を保存
                        float oldAngle = attackData.Angle;

                        // The shooter makes the bullet; a missing bullet gadget gives null, but
                        // the count still decreases.
                        attackData.GunnerObject.CreateBullet(acPlayerEngine, attackData, this, baseIdx);
                        this.createCount--;

                        // Option copies share the same volley index.
                        if (isOption) this.CreateOptionBullet(acPlayerEngine, attackData, baseIdx);

                        baseIdx++;
                    }
                }
            }

            /// <summary>
            /// プレイヤー選択時の残像弾を生成する
            /// </summary>
            /// <param name="attackData">弾データ</param>
            private void CreateOptionBullet(ACPlayerEngine acPlayerEngine, AttackData attackData, int createIdx)
            {
                // One extra bullet per player after-image.
                PlayerAnimeGadgetLayoutObject player = acPlayerEngine.PlayerGadgetLayoutObject;
                if (player == null) return;

                // Uses the player's AfterImageCount; CreateBullet rejects indices past the drawn
                // count.
                for (int i = 0; i < player.AfterImageCount; i++)
                {
                    attackData.GunnerObject.CreateBullet(acPlayerEngine, attackData, this, createIdx, i);
                }
            }

            /// <summary>
            /// 弾廃棄
            /// </summary>
            /// <param name="maxCreate">生成上限数</param>
            public void ReleaseBullet(int maxCreate)
            {
                // Counts a finished bullet.
                this.deadCount++;
                // The turret is free again once CreateCount bullets have finished: with 3 bullets,
                // the third release frees it.
                if (this.deadCount >= maxCreate) this.Shooting = false;
            }

            /// <summary>
            /// 終了
            /// </summary>
            public void ReleaseBulletAll()
            {
                // Frees the turret at once; the remaining count is left as it is.
                this.Shooting = false;
            }
        }

        /// <summary>
        /// Box as a center plus two half-edge vectors, so rotated boxes can be tested for overlap
        /// with the separating-axis method.
        /// </summary>
        protected class BoundingBox
        {
            /// <summary>
            /// 描画パラメータを利用するかどうか
            /// </summary>
            private bool useDrawParam;

            /// <summary>
            /// 当たり判定用の座標
            /// </summary>
            private Vector2 centerPosition;

            /// <summary>
            /// 矩形
            /// </summary>
            private Vector4 boxRect;

            /// <summary>
            /// One half-edge: vector, unit direction and length.
            /// </summary>
            private class CollisionVector
            {
                private Vector2 vector;
                private Vector2 normal;
                private float length;

                public Vector2 Vector
                {
                    get
                    {
                        return this.vector;
                    }

                    private set
                    {
                        this.vector = value;
                    }
                }

                public Vector2 Normal
                {
                    get
                    {
                        return this.normal;
                    }

                    private set
                    {
                        this.normal = value;
                    }
                }

                public float Length
                {
                    get
                    {
                        return this.length;
                    }

                    private set
                    {
                        this.length = value;
                    }
                }

                /// <summary>
                /// 初期化
                /// </summary>
                /// <param name="vec">ベクトル</param>
                public void Initialize(Vector2 vec)
                {
                    // Axis-aligned vectors get their length without a square root.
                    this.Vector = vec;
                    // Pure vertical or horizontal vectors take the absolute component.
                    if (vec.X == 0f) this.Length = Math.Abs(vec.Y);
                    else if (vec.Y == 0f) this.Length = Math.Abs(vec.X);
                    else this.Length = vec.Length();
                    // The unit direction serves as a separating axis in IsHit.
                    this.Normal = Vector2.Normalize(vec);
                }
            }

            /// <summary>
            /// スクラッチ用描画パラメータ
            /// </summary>
            private DrawParam boxDrawParam = new DrawParam();

            /// <summary>
            /// Half of the top edge and half of the left edge.
            /// </summary>
            private CollisionVector collisionVector1 = new CollisionVector();

            private CollisionVector collisionVector2 = new CollisionVector();

            /// <summary>
            /// 横幅
            /// </summary>
            private int patternWidth;

            /// <summary>
            /// 縦幅
            /// </summary>
            private int patternHeight;

            /// <summary>
            /// Written by the owner's AnimeActionData setter.
            /// </summary>
            public int PatternWidth
            {
                get
                {
                    return this.patternWidth;
                }

                set
                {
                    this.patternWidth = value;
                }
            }

            public int PatternHeight
            {
                get
                {
                    return this.patternHeight;
                }

                set
                {
                    this.patternHeight = value;
                }
            }

            /// <summary>
            /// 矩形
            /// </summary>
            public Vector4 BoxRect
            {
                // The untransformed rectangle; the draw-parameter version has the base offset
                // removed.
                get
                {
                    return this.boxRect;
                }
            }

            /// <summary>
            /// Transforms the four corners by the 2D part of the matrix (M11, M12, M21, M22 plus
            /// the translation M41, M42), the same as Vector2.Transform.
            /// </summary>
            public void Initialize(Vector4 rect, Matrix matrix)
            {
                float maxX = rect.X + rect.Z;
                float maxY = rect.Y + rect.W;

                // Each corner is the sum of its X and Y contributions.
                float minXToX = rect.X * matrix.M11;
                float minXToY = rect.X * matrix.M12;
                float minYToX = rect.Y * matrix.M21 + matrix.M41;
                float minYToY = rect.Y * matrix.M22 + matrix.M42;

                float maxXToX = maxX * matrix.M11;
                float maxXToY = maxX * matrix.M12;
                float maxYToX = maxY * matrix.M21 + matrix.M41;
                float maxYToY = maxY * matrix.M22 + matrix.M42;

                // Corners in rectangle order before the transform.
                Vector2 topLeft = new Vector2((minXToX + minYToX), (minXToY + minYToY));
                Vector2 topRight = new Vector2((maxXToX + minYToX), (maxXToY + minYToY));
                Vector2 bottomRight = new Vector2((maxXToX + maxYToX), (maxXToY + maxYToY));
                Vector2 bottomLeft = new Vector2((minXToX + maxYToX), (minXToY + maxYToY));

                // Half-edges from the top-left corner. With identity and rect (10,20,40,30) they
                // are (20,0) and (0,15).
                this.collisionVector1.Initialize((topRight - topLeft) / 2f);
                this.collisionVector2.Initialize((bottomLeft - topLeft) / 2f);

                // The center is the middle of the diagonal; in that example (30,35).
                this.centerPosition = (topLeft + bottomRight) / 2f;
            }

            /// <summary>
            /// Builds the box with the same transform as the sprite, so the hitbox rotates and
            /// scales with the frame.
            /// </summary>
            public void Initialize(Vector2 location, Vector4 rect, DrawParam drawParam, float baseRotate, Vector2 baseScale, Vector2 baseOffset)
            {
                this.useDrawParam = true;

                // The caller's parameters are copied into scratch before the base rotation and
                // scale are added.
                drawParam.CopyTo(this.boxDrawParam);

                // The base rotation and scale add to the frame's own.
                this.boxDrawParam.Rotate += baseRotate;
                this.boxDrawParam.Scale *= baseScale;

                // Centered, scaled, rotated, then moved back and offset, as in UpdateChild.
                Matrix matrix = Matrix.CreateTranslation(new Vector3(-this.boxDrawParam.Center, 0f));
                matrix *= Matrix.CreateScale(new Vector3(this.boxDrawParam.Scale, 1f));
                matrix *= Matrix.CreateRotationZ(MathHelper.ToRadians(this.boxDrawParam.Rotate));
                matrix *= Matrix.CreateTranslation(new Vector3(this.boxDrawParam.Offset + this.boxDrawParam.Center, 0f));

                // オフセットを逆算したものをかける
                matrix *= Matrix.CreateTranslation(new Vector3(location + baseOffset, 0f));

                // The base offset is removed from the rectangle and added back in the translation,
                // so with an identity frame the box ends at location plus rect.
                rect.X -= baseOffset.X;
                rect.Y -= baseOffset.Y;

                // Stored for BoxRect and debug drawing.
                this.boxRect = rect;

                // Corners are transformed into the world box.
                this.Initialize(rect, matrix);
            }

            /// <summary>
            /// Axis-aligned box with no draw parameters; the stored rectangle is already in world
            /// coordinates.
            /// </summary>
            public void Initialize(Vector4 rect)
            {
                this.useDrawParam = false;

                this.boxRect = rect;

                // The identity matrix keeps the corners as they are.
                this.Initialize(rect, Matrix.Identity);
            }

            /// <summary>
            /// Zero box used when there is no frame or status.
            /// </summary>
            public void Initialize()
            {
                this.Initialize(Vector4.Zero);
            }

            /// <summary>
            /// Debug drawing of the box at the given location and color, translucent.
            /// </summary>
            public void Draw(SpriteBatch sb, Texture2D tex, Vector2 location, Color color, float layerDepth)
            {
                Rectangle rect = new Rectangle((int)location.X, (int)location.Y, (int)this.BoxRect.Z, (int)this.BoxRect.W);
                // A box with draw parameters is drawn scaled and rotated around its center.
                if (this.useDrawParam)
                {
                    rect.X += (int)this.boxDrawParam.Center.X;
                    rect.Y += (int)this.boxDrawParam.Center.Y;
                    rect.Width = (int)(rect.Width * this.boxDrawParam.Scale.X);
                    rect.Height = (int)(rect.Height * this.boxDrawParam.Scale.Y);

                    float rotate = this.boxDrawParam.Rotate;
                    // The rotation origin is the center relative to the box, divided by its size.
                    sb.Draw(tex, rect, null, new Color(color, 128), MathHelper.ToRadians(rotate), new Vector2((this.boxDrawParam.Center.X - this.BoxRect.X) / this.BoxRect.Z, (this.boxDrawParam.Center.Y - this.BoxRect.Y) / this.BoxRect.W), SpriteEffects.None, layerDepth);
                }
                else
                {
                    // A plain box is drawn at its own position, unrotated.
                    rect.X += (int)this.BoxRect.X;
                    rect.Y += (int)this.BoxRect.Y;
                    sb.Draw(tex, rect, null, new Color(color, 128), 0f, Vector2.Zero, SpriteEffects.None, layerDepth);
                }
            }

            /// <summary>
            /// 分離軸に投影されたベクトルの絶対値との内積の絶対値を取得する
            /// </summary>
            /// <param name="vec1">内積を取得するベクトル1</param>
            /// <param name="vec2">内積を取得するベクトル2</param>
            /// <returns>内積の絶対値</returns>
            private float AbsDot(Vector2 vec1, Vector2 vec2)
            {
                // Projection size without sign.
                return Math.Abs(Vector2.Dot(vec1, vec2));
            }

            /// <summary>
            /// 分離軸に投影されたベクトルの絶対値との内積の絶対値を取得する
            /// </summary>
            /// <param name="collisionVector">内積を取得するNormalのあるベクトル</param>
            /// <param name="vec">内積を取得するベクトル</param>
            /// <returns>内積の絶対値</returns>
            private float AbsDot(CollisionVector collisionVector, Vector2 vec)
            {
                // Uses the half-edge vector itself, not its normal, so the projection has its full
                // length.
                return this.AbsDot(collisionVector.Vector, vec);
            }

            /// <summary>
            /// 分離軸に投影された軸分離ベクトルの長さを取得する
            /// </summary>
            /// <param name="separatingAxis">分離軸</param>
            /// <returns>
            /// 投影された軸分離ベクトルの長さ
            /// </returns>
            private float GetLengthOnSeparatingAxis(Vector2 separatingAxis)
            {
                // Half-width of this box projected onto the axis.
                return this.AbsDot(this.collisionVector1, separatingAxis) + this.AbsDot(this.collisionVector2, separatingAxis);
            }

            /// <summary>
            /// 衝突判定
            /// </summary>
            public bool IsHit(BoundingBox boundingBox)
            {
                // Separating-axis test on the four edge directions of both boxes; any axis with a
                // gap means no hit.
                Vector2 distanceVector = this.centerPosition - boundingBox.centerPosition;

                // First axis: the other box's first edge direction.
                CollisionVector normal1 = boundingBox.collisionVector1;

                // ボックス1の長さ + 分離軸に射影されたボックス2の軸分離ベクトルの長さ < 2つの中心点の距離を分離軸に射影した長さ
                if (normal1.Length + this.GetLengthOnSeparatingAxis(normal1.Normal) < this.AbsDot(distanceVector, normal1.Normal)) return false;

                // Second axis: the other box's second edge.
                CollisionVector normal2 = boundingBox.collisionVector2;

                // ボックス1の長さ + 分離軸に射影されたボックス2の軸分離ベクトルの長さ < 2つの中心点の距離を分離軸に射影した長さ
                if (normal2.Length + this.GetLengthOnSeparatingAxis(normal2.Normal) < this.AbsDot(distanceVector, normal2.Normal)) return false;

                // Third axis: this box's first edge.
                CollisionVector normal3 = this.collisionVector1;

                // ボックス1の長さ + 分離軸に射影されたボックス2の軸分離ベクトルの長さ < 2つの中心点の距離を分離軸に射影した長さ
                if (boundingBox.GetLengthOnSeparatingAxis(normal3.Normal) + normal3.Length < this.AbsDot(distanceVector, normal3.Normal)) return false;

                // Fourth axis: this box's second edge.
                CollisionVector normal4 = this.collisionVector2;

                // ボックス1の長さ + 分離軸に射影されたボックス2の軸分離ベクトルの長さ < 2つの中心点の距離を分離軸に射影した長さ
                if (boundingBox.GetLengthOnSeparatingAxis(normal4.Normal) + normal4.Length < this.AbsDot(distanceVector, normal4.Normal)) return false;

                // No axis separated the boxes. Example: half-sizes (20,15) and (10,10) with
                // centers 50 apart on X are separated, since 30 < 50; 25 apart they overlap.
                return true;
            }

            /// <summary>
            /// 移動
            /// </summary>
            /// <param name="move">移動量</param>
            public void Move(Vector2 move)
            {
                // Shifts the rectangle and the center together; the half-edge vectors stay the
                // same.
                this.boxRect.X += move.X;
                this.boxRect.Y += move.Y;
                this.centerPosition.X += move.X;
                this.centerPosition.Y += move.Y;
            }
        }

        /// <summary>
        /// Three-state result whose default value is Unknown.
        /// </summary>
        private enum BranchTriggerStatus
        {
            Unknown,
            True,
            False
        }
    }
}
