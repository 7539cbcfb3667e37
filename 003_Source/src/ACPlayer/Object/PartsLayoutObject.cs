/*
 * A menu part built from PartsLayoutData, whose PartsData serves as both animation info and menu
 * material. A part can link to a sub cursor, which InitializeSubCursor resolves after all cursors
 * exist, using a dictionary keyed by cursor layout data. Select switches the part between Select
 * and Wait and, when showSubCursor is set, opens or closes the linked sub cursor. Parts take no
 * part in collision.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ACTKoolData;
using ACTKoolData.Animation;
using ACTKoolData.Menu;

namespace ACPlayer.Object
{
    /// <summary>
    /// メニュー・パーツ
    /// </summary>
    public class PartsLayoutObject : MenuLayoutObject<PartsLayoutData>
    {
        #region プロパティ
        /// <summary>
        /// アニメ情報データ
        /// </summary>
        public override AnimeInfoData AnimeInfoData
        {
            // Null when the source data or its parts data is missing.
            get { return this.SrcData == null || this.SrcData.PartsData == null ? null : this.SrcData.PartsData.AnimeInfoData; }
        }

        /// <summary>
        /// カーソル移動先の座標・左上端基準
        /// </summary>
        public override Vector2 CursorConnectPosition
        {
            get
            {
                // Only LinkCursorGroup parts report a connect point, taken from GetConnectPosition
                // with the layout's ConnectIndex; other types use the base zero offset. SrcData
                // and PartsData must be non-null here.
                if (this.SrcData.PartsData.PartsType == PartsType.LinkCursorGroup)
                    return GetConnectPosition(this.SrcData.ConnectIndex);
                else
                    return base.CursorConnectPosition;
            }
        }

        /// <summary>
        /// 状態データ
        /// </summary>
        protected override MenuMaterial MenuMaterial
        {
            // The parts data doubles as the material whose status dictionary UpdateStatusData
            // reads.
            get { return this.SrcData.PartsData; }
        }

        CursorLayoutObject subCursorLayoutObject;
        /// <summary>
        /// 下位カーソル
        /// </summary>
        public CursorLayoutObject SubCursorLayoutObject
        {
            get { return subCursorLayoutObject; }
            set { subCursorLayoutObject = value; }
        }
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="srcData">元データ</param>
        public PartsLayoutObject(PartsLayoutData srcData)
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
        }

        /// <summary>
        /// カーソル初期化
        /// </summary>
        public void InitializeSubCursor(Dictionary<CursorLayoutData, CursorLayoutObject> totalCursorLayoutObjectDic)
        {
            if (SrcData.SubCursorLayoutData == null)
                return;

            // If the sub cursor is missing from the dictionary, SubCursorLayoutObject stays
            // unchanged, and Select then leaves sub cursors alone.
            if(totalCursorLayoutObjectDic.ContainsKey(this.SrcData.SubCursorLayoutData))
                this.SubCursorLayoutObject = totalCursorLayoutObjectDic[this.SrcData.SubCursorLayoutData];
        }

        /// <summary>
        /// 衝突判定
        /// </summary>
        /// <param name="acPlayerEngine">アヴギラス・プレイヤー・エンジン</param>
        public override void UpdateCollision(ACPlayerEngine acPlayerEngine)
        {
        }

        /// <summary>
        /// 描画
        /// </summary>
        /// <param name="sb">スプライト・バッチ</param>
        /// <param name="drawParam">描画パラメータ</param>
        public override void Draw(SpriteBatch sb, DrawParam drawParam)
        {
            // Parts that are hidden or have no status data draw nothing.
            if (this.SrcData == null || StatusData == null || !this.Show)
                return;

            //描画パラメータ
            DrawParam objectDrawParam = ProjectData.ObjectDrawParam;
            if (drawParam != null)
                drawParam.CopyTo(objectDrawParam);
            // The part's Location is added to the caller's offset, and the part is drawn with the
            // current frame index and frame time.
            objectDrawParam.Offset += Location;
            this.SrcData.Draw(sb, StatusData, FrameIndex, FrameTime, objectDrawParam);
        }

        /// <summary>
        /// 選択, 選択解除, 下位カーソル有効, 下位カーソル無効
        /// </summary>
        /// <param name="acPlayerEngine">アヴギラス・プレイヤー・エンジン</param>
        /// <param name="select">選択時はTrue</param>
        /// <param name="parentCursorObject">親・カーソル・オブジェクト</param>
        /// <param name="showSubCursor">下位カーソルを表示する場合はTrue</param>
        public void Select(ACPlayerEngine acPlayerEngine, bool select, CursorLayoutObject parentCursorObject, bool showSubCursor)
        {
            // Assigning StatusType goes through the setter, which refreshes StatusData at once.
            if (select)
                StatusType = ACTKoolData.Menu.StatusType.Select;
            else
                StatusType = ACTKoolData.Menu.StatusType.Wait;

            //下位カーソル有効化
            if (this.SubCursorLayoutObject != null)
            {
                // Reads the data of this part's own ParentCursorObject, which must be set whenever
                // a sub cursor is linked. When ShowLinkCursorGroupAll is on, the sub cursor's
                // Focus follows the selection regardless of showSubCursor.
                if (this.ParentCursorObject.SrcData.ShowLinkCursorGroupAll)
                    this.SubCursorLayoutObject.Focus = select;

                if (select)
                {
                    // The parentCursorObject argument, not the ParentCursorObject property, is
                    // what EnterCursor receives.
                    if (showSubCursor)
                        this.SubCursorLayoutObject.EnterCursor(acPlayerEngine, parentCursorObject, false);
                }
                else
                {
                    if (showSubCursor)
                        this.SubCursorLayoutObject.LeaveCursor(acPlayerEngine);
                }
            }
        }
    }
}
