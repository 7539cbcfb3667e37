/*
 * Base for menu elements whose StatusData is picked by StatusType from a MenuMaterial's status
 * dictionary. Setting StatusType refreshes StatusData at once, and initialization resets it to
 * Wait. When the owning cursor is inactive, a refresh that is not an init shows Leave instead of
 * the stored state. Derived types supply the material and may override the cursor connect point.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ACTKoolData;
using ACTKoolData.Animation;
using ACTKoolData.Menu;

namespace ACPlayer.Object
{
    /// <summary>
    /// メニュー・レイアウト・オブジェクト
    /// </summary>
    public abstract class MenuLayoutObject<T> : AnimeLayoutObject<T>, IMenuLayoutObject
    {
        #region プロパティ
        /// <summary>
        /// 状態データ
        /// </summary>
        protected abstract MenuMaterial MenuMaterial { get; }

        /// <summary>
        /// 状態種別
        /// </summary>
        StatusType statusType;

        /// <summary>
        /// 親カーソル・レイアウト・オブジェクト
        /// </summary>
        public CursorLayoutObject ParentCursorObject { get; set; }
        /// <summary>
        /// 状態種別
        /// </summary>
        public StatusType StatusType
        {
            get
            {
                return statusType;
            }
            set
            {
                this.statusType = value;
                // Passing init true makes this refresh use the stored state even while the parent
                // cursor is inactive.
                UpdateStatusData(true);
            }
        }
        /// <summary>
        /// カーソル移動先の座標・左上端基準
        /// </summary>
        public virtual Vector2 CursorConnectPosition
        {
            get
            {
                // By default the connect point is the object's top-left corner, a zero offset.
                return Vector2.Zero;
            }
        }
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="srcData">元データ</param>
        public MenuLayoutObject(T srcData)
            : base(srcData)
        {
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="acPlayerEngine">アヴギラス・プレイヤー・エンジン</param>
        public override void Initialize(ACPlayerEngine acPlayerEngine)
        {
            base.Initialize(acPlayerEngine);
            // Goes through the setter, so StatusData is looked up for Wait here.
            this.StatusType = StatusType.Wait;
        }

        /// <summary>
        /// 状態に応じたステータスを設定
        /// </summary>
        public virtual void UpdateStatusData(bool init)
        {
            if (MenuMaterial == null)
                return;

            StatusType statusType;
            // Leave is used only when init is false, a parent cursor is set and that cursor is not
            // Active; the stored StatusType is not changed.
            if (!init && ParentCursorObject != null && !ParentCursorObject.Active)
                statusType = StatusType.Leave;
            else
                statusType = this.StatusType;

            // When the material has no entry for the chosen state, Wait is used instead; with
            // neither entry, StatusData keeps its previous value.
            if (MenuMaterial.StatusDataDic.ContainsKey((byte)statusType))
            {
                StatusData = MenuMaterial.StatusDataDic[(byte)statusType];
            }
            else if (MenuMaterial.StatusDataDic.ContainsKey((byte)StatusType.Wait))
            {
                StatusData = MenuMaterial.StatusDataDic[(byte)StatusType.Wait];
            }
        }
    }
}
