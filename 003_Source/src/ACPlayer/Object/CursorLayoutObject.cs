/*
 * Runs a menu cursor over a group of buttons and items on its parent canvas. InitializeLink
 * resolves each group entry to a part or item object on that canvas and finds the cursors that OK
 * and Cancel hand over to. Initialize or EnterCursor then shows and focuses the cursor. Each
 * Update either reads the linked buttons through UpdateMove and turns the result into entering,
 * leaving or passing control to another cursor, or slides the whole group toward its target offset
 * while a page transition runs. The selected index can be mirrored in SrcData.MemoryItem.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ACTKoolData;
using ACTKoolData.Animation;
using ACTKoolData.Material;
using ACTKoolData.Menu;

namespace ACPlayer.Object
{
    public class CursorLayoutObject : MenuLayoutObject<CursorLayoutData>
    {
        /// <summary>
        /// Result of one UpdateMove pass. Update maps Enter to showing the cursor, and OK or Cancel
        /// to handling the matching CursorResultData.
        /// </summary>
        public enum CursorResult : byte
        {
            None,
            Enter,
            Exit,
            OK,
            Cancel,
        }

        /// <summary>
        /// GetPageLocation subtracts one from each page coordinate, so (1,1) gives offset zero, the
        /// on-screen page. InitializeMove starts no transition toward it.
        /// </summary>
        private static readonly Point CenterPage = new Point(1, 1);
        /// <summary>
        /// Untimed transitions cover one eighth of the remaining distance per update: from 1280 px
        /// away the group moves 160 px, then 140, and so on.
        /// </summary>
        private static readonly Vector2 DivideSlowdown = new Vector2(8, 8);
        /// <summary>
        /// Static scratch copy shared by every cursor. Draw copies the incoming parameters into it
        /// and then adds offsets, so its contents hold only for the current draw call.
        /// </summary>
        private static DrawParam DrawParam = new DrawParam();

        /// <summary>
        /// Null when there is no source data or no cursor material.
        /// </summary>
        public override AnimeInfoData AnimeInfoData
        {
            get
            {
                return ((null == SrcData) || (null == SrcData.CursorData)) ? null : SrcData.CursorData.AnimeInfoData;
            }
        }
        protected override MenuMaterial MenuMaterial
        {
            get
            {
                return (null == SrcData) ? null : SrcData.CursorData;
            }
        }

        // 選択中レイアウトオブジェクト(Noneだとnull)
        private DrawObject[] selectLayoutObjects = null;
        /// <summary>
        /// Index into both selectLayoutObjects and SrcData.GroupLayoutDatas, which InitializeLink
        /// keeps at the same length and order.
        /// </summary>
        private int selectIdx = 0;
        /// <summary>
        /// Null before InitializeLink, when selectIdx is out of range, or when the group entry
        /// matched no canvas object.
        /// </summary>
        public DrawObject SelectLayoutObject
        {
            get
            {
                return ((null != selectLayoutObjects) && (0 <= selectIdx) && (selectLayoutObjects.Length > selectIdx)) ? selectLayoutObjects[selectIdx] : null;
            }
        }
        /// <summary>
        /// Uses the memory item's value in preference to selectIdx and lets GetItemLayoutObject
        /// snap it to a selectable entry. The result is null when that entry is a button rather
        /// than an item.
        /// </summary>
        public ItemLayoutObject SelectItemLayoutObject
        {
            get
            {
                return GetItemLayoutObject(
                    (null == SrcData.MemoryItem) ?
                        selectIdx :
                        (int)SrcData.MemoryItem.Value);
            }
        }
        public ItemData SelectItemData
        {
            get
            {
                ItemLayoutObject itemLayoutObject = SelectItemLayoutObject;
                if (null == itemLayoutObject)
                    return null;

                ItemLayoutData itemLayoutData = itemLayoutObject.SrcData;
                if (null == itemLayoutData)
                    return null;

                return itemLayoutData.ItemData;
            }
        }

        // 前の選択中レイアウトオブジェクト(移動判定用)
        private DrawObject prevSelectObject = null;

        // 紐付いているキャンバスレイアウトオブジェクト
        private CanvasLayoutObject parentCanvas;
        public CanvasLayoutObject ParentCanvas
        {
            get { return parentCanvas; }
            private set { parentCanvas = value; }
        }

        // カーソル選択結果別のレイアウトオブジェクト
        private CursorLayoutObject okSelectCursorLayoutObject = null;
        /// <summary>
        /// Both hand-over targets are set in InitializeLink. Each stays null when the result data
        /// names no cursor or the dictionary lacks it, and a SelectCursor result then does nothing.
        /// </summary>
        private CursorLayoutObject cancelSelectCursorLayoutObject = null;

        // 透明フラグ
        private bool transparent = false;

        // フォーカスの判定に丸1フレかかるので専用フラグで対応
        private bool waitFocus = false;

        // 切り替えによる移動処理
        private ChangeCursorData currentChangeCursorData = null;
        /// <summary>
        /// Time left in a CutTime transition. It is zero during a MovingTime transition, which
        /// makes Update ease by DivideSlowdown instead of interpolating.
        /// </summary>
        private TimeSpan restTime = TimeSpan.Zero;
        /// <summary>
        /// Offset that Draw adds to the whole group and the cursor; it is zero once a transition
        /// reaches the centre page.
        /// </summary>
        private Vector2 baseLocation = Vector2.Zero;

        /// <summary>
        /// A cursor counts as active whenever its parent cursor is active; otherwise it is active
        /// only while its own StatusType is None.
        /// </summary>
        public bool Active
        {
            get
            {
                return ((null == ParentCursorObject) || !ParentCursorObject.Active) ? (ACTKoolData.Menu.StatusType.None == StatusType) : true;
            }
        }
        /// <summary>
        /// Reading Focus has a side effect. Right after Focus is set true from an unfocused state,
        /// the first read returns false and clears waitFocus, so that frame's UpdateMove skips the
        /// input checks. The setter's own !Focus read can consume a pending wait and then re-arms
        /// it. Setting false marks the cursor ActiveOff.
        /// </summary>
        public bool Focus
        {
            get
            {
                if (waitFocus)
                {
                    waitFocus = false;

                    return false;
                }

                return ACTKoolData.Menu.StatusType.None == StatusType;
            }
            set
            {
                if (value)
                {
                    if (!Focus)
                        waitFocus = true;

                    StatusType = ACTKoolData.Menu.StatusType.None;
                }
                else
                    StatusType = ACTKoolData.Menu.StatusType.ActiveOff;
            }
        }

        public CursorLayoutObject(CursorLayoutData srcData, CanvasLayoutObject parentCanvas)
            : base(srcData)
        {
            ParentCanvas = parentCanvas;
        }

        /// <summary>
        /// 移動初期化
        /// </summary>
        /// <param name="acPlayerEngine">AC Player のエンジン</param>
        /// <param name="changeCursorData">切り替え条件</param>
        private void InitializeMove(ACPlayerEngine acPlayerEngine, ChangeCursorData changeCursorData)
        {
            // 初期化
            currentChangeCursorData = null;
            // Any transition in progress is dropped here, so a new enter or leave starts from
            // these reset values.
            restTime = TimeSpan.Zero;
            baseLocation = Vector2.Zero;

            // A transition aimed at the centre page has nothing to travel. currentChangeCursorData
            // then stays null and Update goes straight back to input handling.
            if (CenterPage == changeCursorData.Page)
                return;

            switch (changeCursorData.ChangeType)
            {
                case ChangeSpeedType.CutTime:
                case ChangeSpeedType.MovingTime:
                    currentChangeCursorData = changeCursorData;

                    // An enter transition starts at its page offset and ends at the centre. A
                    // leave transition starts at zero and ends at its page, matching
                    // GetStartLocation and GetTargetLocation.
                    if (changeCursorData == SrcData.EnterChangeCursorData)
                        baseLocation = GetStartLocation(acPlayerEngine);
                    else
                        baseLocation = Vector2.Zero;

                    if (ChangeSpeedType.CutTime == changeCursorData.ChangeType)
                    {
                        // CutTime converts seconds to ticks, taking zero or negative as one
                        // second; Time 0.5 gives 5,000,000 ticks. MovingTime keeps restTime at
                        // zero and eases instead.
                        double time = changeCursorData.Time;
                        if (0.0 >= time)
                            time = 1.0;
                        restTime = new TimeSpan((long)(time * TimeSpan.TicksPerSecond));
                    }
                    break;

                default:
                    // なし
                    break;
            }
        }

        /// <summary>
        /// Reapplies the remembered or current index. For a nonzero index, or for index 0 when
        /// checking without LoopToSecond, selectIdx is set one below and SetCursor steps forward by
        /// one, so unselectable entries are skipped. For example, a remembered 2 whose entry is a
        /// plain part lands on 3 if that is selectable, and 3 is written back to memory. Otherwise
        /// the index is set to 0.
        /// </summary>
        private void InitializeSelectIndex(bool check)
        {
            if (null == selectLayoutObjects)
                return;

            int idx = (
                null == SrcData.MemoryItem) ?
                    selectIdx :
                    (int)SrcData.MemoryItem.Value;

            if (0 != idx || (check && !SrcData.LoopToSecond))
            {
                selectIdx = idx - 1;
                if (SetCursor(idx) && (0 < idx))
                    LinkMemory(true);
            }
            else
                selectIdx = 0;
        }

        public override void Initialize(ACPlayerEngine acPlayerEngine)
        {
            // 基底クラスの初期化
            base.Initialize(acPlayerEngine);

            // 透明フラグ
            transparent = !SrcData.Show;

            // 注目状態と表示状態をオフ
            Focus = Show = false;
            // Show and Focus were cleared just above so that ShowCursor, which returns early when
            // already shown, runs in full. Only Initialization-type cursors appear at once; the
            // others wait for their activation button or for another cursor to enter them.
            if (InitActionType.Initialization == SrcData.InitActionType)
                EnterCursor(acPlayerEngine);

            // 選択肢の初期化
            // (選択肢は InitializeLink() で初期化されるが初期化を遅らせている物があった場合のためにこっちでも初期化を試しておく)
            InitializeSelectIndex(true);
        }

        public void InitializeLink(Dictionary<CursorLayoutData, CursorLayoutObject> totalCursorLayoutObjectDic)
        {
            // Sized from GroupLayoutDatas so that slot i always describes group entry i.
            // MoveCursor relies on this when it tests GroupLayoutDatas[selectIdx].
            selectLayoutObjects = new DrawObject[SrcData.GroupLayoutDatas.Length];
            int currentSelectObjectIdx = 0;
            int selectableObjectCount = 0;
            // Each entry is matched first against the canvas parts and then against its items. The
            // matched object adopts this cursor as ParentCursorObject. An entry matched by neither
            // leaves its slot null.
            foreach (LayoutData groupLayoutData in SrcData.GroupLayoutDatas)
            {
                bool isFindLayout = false;
                foreach (PartsLayoutObject partsLayoutObject in ParentCanvas.PartsLayoutObjects)
                {
                    if (partsLayoutObject.SrcData == groupLayoutData)
                    {
                        partsLayoutObject.ParentCursorObject = this;

                        selectLayoutObjects[currentSelectObjectIdx] = partsLayoutObject;
                        if (groupLayoutData is ButtonLayoutData)
                            selectableObjectCount++;

                        isFindLayout = true;
                        break;
                    }
                }

                if (!isFindLayout)
                {
                    foreach (ItemLayoutObject itemLayoutObject in ParentCanvas.ItemLayoutObjects)
                    {
                        if (itemLayoutObject.SrcData == groupLayoutData)
                        {
                            itemLayoutObject.ParentCursorObject = this;

                            selectLayoutObjects[currentSelectObjectIdx] = itemLayoutObject;
                            selectableObjectCount++;

                            break;
                        }
                    }
                }

                currentSelectObjectIdx++;
            }

            // The OK and Cancel targets are looked up by their layout data among all the cursors
            // passed in.
            if ((null != SrcData.OKCursorResultData.SelectCursorLayoutData) && totalCursorLayoutObjectDic.ContainsKey(SrcData.OKCursorResultData.SelectCursorLayoutData))
                okSelectCursorLayoutObject = totalCursorLayoutObjectDic[SrcData.OKCursorResultData.SelectCursorLayoutData];
            if ((null != SrcData.CancelCursorResultData.SelectCursorLayoutData) && totalCursorLayoutObjectDic.ContainsKey(SrcData.CancelCursorResultData.SelectCursorLayoutData))
                cancelSelectCursorLayoutObject = totalCursorLayoutObjectDic[SrcData.CancelCursorResultData.SelectCursorLayoutData];

            // The cursor is placed on the current entry before the index is reapplied. Only
            // Initialization-type cursors run the full check in InitializeSelectIndex.
            SetLocation(SelectLayoutObject);

            // 選択肢の初期化
            InitializeSelectIndex(InitActionType.Initialization == SrcData.InitActionType);
        }

        /// <summary>
        /// ButtonType.None means no binding, so the method reports false without asking the engine.
        /// Any controller type is accepted.
        /// </summary>
        private bool IsController(ACPlayerEngine acPlayerEngine, ButtonType linkButtonType, ButtonStatusType buttonStatusType)
        {
            if (ButtonType.None == linkButtonType)
                return false;

            return acPlayerEngine.IsController(ControllerType.DontCare, linkButtonType, buttonStatusType);
        }
        /// <summary>
        /// Movement uses DownToUp by default, while OK, Cancel and activation pass UpToDown.
        /// </summary>
        private bool IsController(ACPlayerEngine acPlayerEngine, ButtonType linkButtonType)
        {
            return IsController(acPlayerEngine, linkButtonType, ButtonStatusType.DownToUp);
        }

        /// <summary>
        /// Steps from selectIdx by moveParam until it reaches an entry whose data is a button or
        /// item, trying at most Length + 1 times and returning 0 if none qualifies. With no objects
        /// or a single object the index comes back unchanged. A moveParam of 0 becomes a forward
        /// search that starts at selectIdx itself. Indices wrap both ways: with 5 entries, 4 + 1
        /// gives 0 and 1 − 3 gives 3. Under loopToSecond, landing on 0 becomes 1 going forward, or
        /// the last entry going backward.
        /// </summary>
        private int MoveCursor(int selectIdx, int moveParam, bool loopToSecond)
        {
            if (null == selectLayoutObjects)
                return selectIdx;

            int lastSelectIdx = selectLayoutObjects.Length - 1;
            if (0 >= lastSelectIdx)
                return selectIdx;

            if (0 == moveParam)
            {
                ++moveParam;
                --selectIdx;
            }

            for (int i = 0; selectLayoutObjects.Length >= i; ++i)
            {
                selectIdx += moveParam;
                while (0 > selectIdx)
                    selectIdx += selectLayoutObjects.Length;
                selectIdx %= selectLayoutObjects.Length;

                if (loopToSecond && (0 == selectIdx))
                {
                    if (0 <= moveParam)
                        selectIdx = 1;
                    else
                        selectIdx = lastSelectIdx;
                }

                if (SrcData.GroupLayoutDatas[selectIdx] is ButtonLayoutData ||
                    SrcData.GroupLayoutDatas[selectIdx] is ItemLayoutData)
                    return selectIdx;
            }

            return 0;
        }
        /// <summary>
        /// Uses the current selection and the data's LoopToSecond setting.
        /// </summary>
        private int MoveCursor(int moveParam)
        {
            return MoveCursor(selectIdx, moveParam, SrcData.LoopToSecond);
        }
        /// <summary>
        /// Each direction is checked on its own, so several bindings firing in one pass apply one
        /// after another in the order up, down, left, right.
        /// </summary>
        private void MoveCursor(ACPlayerEngine acPlayerEngine, ButtonType linkButtonType, int moveParam)
        {
            if (IsController(acPlayerEngine, linkButtonType))
                selectIdx = MoveCursor(moveParam);
        }

        /// <summary>
        /// Places the cursor on the object's location, plus its CursorConnectPosition when it is a
        /// menu layout object. A null object leaves Location unchanged.
        /// </summary>
        private void SetLocation(DrawObject selectObject)
        {
            if (null == selectObject)
                return;

            Vector2 selectObjLocation = selectObject.Location;

            IMenuLayoutObject menuLayoutObject = selectObject as IMenuLayoutObject;
            if (null != menuLayoutObject)
                selectObjLocation += menuLayoutObject.CursorConnectPosition;

            Location = selectObjLocation;
        }

        private CursorResult UpdateMove(ACPlayerEngine acPlayerEngine)
        {
            if (Show)
            {
                // isSelectIdxChange gates the move sounds. Without LoopToSecond it is always true;
                // with LoopToSecond it is true only when LinkMemory(false) pulled a different
                // index from the memory item.
                int prevSelectIdx = selectIdx;
                bool isSelectIdxChange = true;
                if (SrcData.LoopToSecond)
                    isSelectIdxChange = LinkMemory(false);

                // Reading Focus here consumes waitFocus, so a cursor focused this frame ignores
                // input until the next pass.
                if (Focus)
                {
                    // 選択肢の移動
                    MoveCursor(acPlayerEngine, SrcData.UpLinkButtonType, SrcData.UpMoveParam);
                    MoveCursor(acPlayerEngine, SrcData.DownLinkButtonType, SrcData.DownMoveParam);
                    MoveCursor(acPlayerEngine, SrcData.LeftLinkButtonType, SrcData.LeftMoveParam);
                    MoveCursor(acPlayerEngine, SrcData.RightLinkButtonType, SrcData.RightMoveParam);

                    // OK判定
                    if (ButtonType.None == SrcData.OKLinkButtonType)
                        LinkMemory(true);
                    else if (IsController(acPlayerEngine, SrcData.OKLinkButtonType, ButtonStatusType.UpToDown))
                    {
                        PlayerAnimeGadgetLayoutObject playerAnimeGadgetLayoutObject = acPlayerEngine.PlayerGadgetLayoutObject;
                        // When the selection is an item in shop mode, a successful AddItem returns
                        // None and keeps the cursor open; a failed add or a missing player gadget
                        // falls through to OK. Outside shop mode, a failed use returns None and a
                        // successful one falls through to OK. Button entries go straight to OK.
                        ItemData itemData = GetItemData(selectIdx);
                        if (null != itemData)
                        {
                            if (SrcData.ForShop)
                            {
                                if (null != playerAnimeGadgetLayoutObject && playerAnimeGadgetLayoutObject.AddItem(acPlayerEngine, itemData))
                                    return CursorResult.None;
                            }
                            else if (null == playerAnimeGadgetLayoutObject)
                            {
                                if (!PlayerAnimeGadgetLayoutObject.UseItem(acPlayerEngine, itemData, false))
                                    return CursorResult.None;
                            }
                            else
                            {
                                if (!playerAnimeGadgetLayoutObject.UseLinkItem(acPlayerEngine, itemData, false))
                                    return CursorResult.None;
                            }
                        }
                        // Under LoopToSecond the index resets to 0 before being stored, so the
                        // memory item holds 0 after OK.
                        if (SrcData.LoopToSecond)
                            selectIdx = 0;
                        LinkMemory(true);

                        return CursorResult.OK;
                    }

                    // Cancel判定
                    if (IsController(acPlayerEngine, SrcData.CancelLinkButtonType, ButtonStatusType.UpToDown))
                        return CursorResult.Cancel;
                }

                // 選択肢の移動音判定
                if (isSelectIdxChange)
                {
                    // Sounds follow the numeric change, so wrapping from the last entry to the
                    // first plays BenchmarkDown.
                    if (prevSelectIdx < selectIdx)
                        acPlayerEngine.PlaySE(SEType.BenchmarkUp);
                    else if (prevSelectIdx > selectIdx)
                        acPlayerEngine.PlaySE(SEType.BenchmarkDown);
                }

                // 選択中状態に変更して注目状態に変更
                DrawObject currentSelectObject = SelectLayoutObject;
                // This runs only when the selection changes. The old object returns to StatusType
                // None and is deselected; the new one becomes Selected and is selected. Parts are
                // told whether to show only the selected sub-cursor group.
                if (currentSelectObject != prevSelectObject)
                {
                    // 選択中状態解除
                    IMenuLayoutObject prevMenuLayoutObject = prevSelectObject as IMenuLayoutObject;
                    if (null != prevMenuLayoutObject)
                    {
                        prevMenuLayoutObject.StatusType = StatusType.None;

                        PartsLayoutObject prevPartsLayoutObject = prevMenuLayoutObject as PartsLayoutObject;
                        if (null != prevPartsLayoutObject)
                            prevPartsLayoutObject.Select(acPlayerEngine, false, this, SrcData.ShowSelectSubCursorGroupOnly);
                    }

                    // 選択中状態
                    IMenuLayoutObject currentMenuLayoutObject = currentSelectObject as IMenuLayoutObject;
                    if (null != currentMenuLayoutObject)
                    {
                        currentMenuLayoutObject.StatusType = StatusType.Selected;

                        PartsLayoutObject currentPartsLayoutObject = currentMenuLayoutObject as PartsLayoutObject;
                        if (null != currentPartsLayoutObject)
                            currentPartsLayoutObject.Select(acPlayerEngine, true, this, SrcData.ShowSelectSubCursorGroupOnly);
                    }
                }
                // Location follows the selected object on every shown pass, so the cursor tracks
                // entries that move.
                SetLocation(currentSelectObject);
                prevSelectObject = currentSelectObject;
            }
            else
            {
                // A hidden Activation-type cursor waits for a press of InitLinkButtonType and then
                // returns Enter.
                if (InitActionType.Activation == SrcData.InitActionType)
                {
                    if (acPlayerEngine.IsController(ControllerType.DontCare, SrcData.InitLinkButtonType, ButtonStatusType.UpToDown))
                        return CursorResult.Enter;
                }
            }

            return CursorResult.None;
        }

        private void ShowCursor(ACPlayerEngine acPlayerEngine)
        {
            // Activation-type cursors raise acPlayerEngine.IsOpenMenu, which LeaveCursor lowers
            // again. With ShowLinkCursorGroupAll, every part's sub-cursor is entered unfocused
            // with this cursor as parent. The current entry is then marked Selected and the enter
            // transition starts.
            if (Show)
                return;

            if (InitActionType.Activation == SrcData.InitActionType)
                acPlayerEngine.IsOpenMenu = true;
            Show = true;

            // リンクするカーソルグループを表示開始
            if (SrcData.ShowLinkCursorGroupAll)
            {
                foreach (DrawObject drawObject in selectLayoutObjects)
                {
                    PartsLayoutObject partsLayoutObject = drawObject as PartsLayoutObject;
                    if ((null != partsLayoutObject) && partsLayoutObject.SrcData.UseSubCursor && (null != partsLayoutObject.SubCursorLayoutObject))
                        partsLayoutObject.SubCursorLayoutObject.EnterCursor(acPlayerEngine, this, false);
                }
            }

            // 選択中レイアウトの表示
            DrawObject selectDrawObj = SelectLayoutObject;
            SetLocation(selectDrawObj);
            IMenuLayoutObject selectMenuLayoutObj = selectDrawObj as IMenuLayoutObject;
            if (null != selectMenuLayoutObj)
            {
                selectMenuLayoutObj.StatusType = StatusType.Selected;

                PartsLayoutObject selectPartsLayoutObj = selectMenuLayoutObj as PartsLayoutObject;
                if (null != selectPartsLayoutObj)
                    selectPartsLayoutObj.Select(acPlayerEngine, true, this, SrcData.ShowSelectSubCursorGroupOnly);
            }

            // 初回移動判定
            InitializeMove(acPlayerEngine, SrcData.EnterChangeCursorData);
        }

        /// <summary>
        /// カーソルの初期化
        /// </summary>
        /// <param name="acPlayerEngine">AC Player のエンジン</param>
        /// <param name="parentCursorObject">親カーソルグループカーソル</param>
        /// <param name="focus">注目するかどうか</param>
        public void EnterCursor(ACPlayerEngine acPlayerEngine, CursorLayoutObject parentCursorObject, bool focus)
        {
            // カーソルを表示開始する
            ShowCursor(acPlayerEngine);

            // 親カーソルグループカーソル設定
            if (parentCursorObject != this)
                ParentCursorObject = parentCursorObject;

            // Focus is set after ShowCursor, so turning it on from unfocused arms waitFocus. A
            // cursor passed as its own parent keeps its existing ParentCursorObject.
            Focus = focus;

            // 選択肢の初期化
            InitializeSelectIndex(true);
        }

        /// <summary>
        /// Enters with focus on.
        /// </summary>
        public void EnterCursor(ACPlayerEngine acPlayerEngine, CursorLayoutObject parentCursorObject)
        {
            EnterCursor(acPlayerEngine, parentCursorObject, true);
        }

        /// <summary>
        /// Enters with no parent cursor; used at initialisation and for an Enter result.
        /// </summary>
        private void EnterCursor(ACPlayerEngine acPlayerEngine)
        {
            EnterCursor(acPlayerEngine, null);
        }

        public void LeaveCursor(ACPlayerEngine acPlayerEngine)
        {
            // The leave transition starts first, and Draw keeps drawing while
            // currentChangeCursorData is set, so the group slides out even after Show is cleared
            // below.
            InitializeMove(acPlayerEngine, SrcData.LeaveChangeCursorData);

            // On a base canvas an Initialization-type cursor is never hidden; only the leave
            // transition runs.
            if (ParentCanvas.BaseCanvas)
            {
                if (InitActionType.Initialization == SrcData.InitActionType)
                    return;     // 処理無し
            }

            // Lowers the menu-open flag that ShowCursor raised for Activation-type cursors.
            if (InitActionType.Activation == SrcData.InitActionType)
                acPlayerEngine.IsOpenMenu = false;

            // 非表示・非注目
            Focus = Show = false;

            // カーソルグループの表示終了
            if (SrcData.ShowLinkCursorGroupAll || SrcData.ShowSelectSubCursorGroupOnly)
            {
                // Parts' sub-cursors are left when either linked-group option is set.
                foreach (DrawObject drawObject in selectLayoutObjects)
                {
                    PartsLayoutObject partsLayoutObject = drawObject as PartsLayoutObject;
                    if ((null != partsLayoutObject) && partsLayoutObject.SrcData.UseSubCursor && (null != partsLayoutObject.SubCursorLayoutObject))
                        partsLayoutObject.SubCursorLayoutObject.LeaveCursor(acPlayerEngine);
                }
            }
        }

        /// <summary>
        /// Carries out the ResultType of the OK or Cancel result data.
        /// </summary>
        private void LeaveCursor(ACPlayerEngine acPlayerEngine, CursorResultData cursorResultData, CursorLayoutObject selectCursorLayoutObject)
        {
            switch (cursorResultData.ResultType)
            {
                case CursorResultType.None:
                    // カーソルから抜ける
                    LeaveCursor(acPlayerEngine);
                    break;

                case CursorResultType.Return:
                    // 親カーソルに戻る(自分自身で終了条件が満たされる場合は親カーソルが消えない)
                    bool hideOK = false;
                    // For Return, a Link-type cursor forces its parent visible, a visible parent
                    // is re-entered under its own parent, and this cursor loses focus. This cursor
                    // hides only when there is no parent or the parent does not use
                    // ShowSelectSubCursorGroupOnly.
                    if (null != ParentCursorObject)
                    {
                        if (InitActionType.Link == SrcData.InitActionType)
                            ParentCursorObject.Show = true;

                        if (ParentCursorObject.Show)
                            ParentCursorObject.EnterCursor(acPlayerEngine, ParentCursorObject.ParentCursorObject);

                        hideOK = !ParentCursorObject.SrcData.ShowSelectSubCursorGroupOnly;     // 注目状態を親に戻す場合は自分が消えない

                        Focus = false;
                    }
                    else
                        hideOK = true;

                    if (hideOK)
                        LeaveCursor(acPlayerEngine);
                    break;

                // サブカーソルに遷移
                case CursorResultType.SubCursor:
                    // For SubCursor, focus passes to the selected part's sub-cursor with this
                    // cursor as parent, and a Link-type cursor also hides itself. Nothing happens
                    // if the selection is not a part or has no sub-cursor.
                    PartsLayoutObject partsLayoutObj = SelectLayoutObject as PartsLayoutObject;
                    if ((null != partsLayoutObj) && (null != partsLayoutObj.SubCursorLayoutObject))
                    {
                        partsLayoutObj.SubCursorLayoutObject.EnterCursor(acPlayerEngine, this);

                        if (InitActionType.Link == SrcData.InitActionType)
                            Show = false;

                        Focus = false;
                    }
                    break;

                // 選択カーソルに結果を渡して自身終了
                case CursorResultType.SelectCursor:
                    // For SelectCursor, the same hand-over goes to the linked target. It is
                    // skipped when the target is missing or is this cursor.
                    if ((null != selectCursorLayoutObject) && (this != selectCursorLayoutObject))
                    {
                        selectCursorLayoutObject.EnterCursor(acPlayerEngine, this);

                        if (InitActionType.Link == SrcData.InitActionType)
                            Show = false;

                        Focus = false;
                    }
                    break;

                default:
                    // なし
                    break;
            }
        }

        public override void Update(ACPlayerEngine acPlayerEngine, TimeSpan elapsedGameTime)
        {
            // 基底クラスの関数呼び出し
            base.Update(acPlayerEngine, elapsedGameTime);

            // Input is read only while no transition runs; during a transition the group moves and
            // every button is ignored.
            if (null == currentChangeCursorData)
            {
                // カーソルの状態更新
                switch (UpdateMove(acPlayerEngine))
                {
                    case CursorResult.Enter:
                        EnterCursor(acPlayerEngine);
                        break;
                    case CursorResult.Exit:
                        LeaveCursor(acPlayerEngine);
                        break;

                    case CursorResult.OK:
                        LeaveCursor(acPlayerEngine, SrcData.OKCursorResultData, okSelectCursorLayoutObject);
                        break;
                    case CursorResult.Cancel:
                        LeaveCursor(acPlayerEngine, SrcData.CancelCursorResultData, cancelSelectCursorLayoutObject);
                        break;
                }
            }
            else
            {
                Vector2 targetMovingLocation = GetTargetLocation(acPlayerEngine);

                // The timed path interpolates linearly from start to target by the fraction of
                // time left. Example: on a 1280-wide viewport, entering from page (2,1) with Time
                // 0.5 and 0.25 s left, start is 1280 and target is 0, so X = 0 − (0 − 1280) × 0.25
                // / 0.5 = 640.
                if (0 < restTime.Ticks)
                {
                    restTime -= elapsedGameTime;
                    if (0 < restTime.Ticks)
                    {
                        // 移動の最中にまた切り替えられた場合はその場が起点になるために計算しない
                        Vector2 movingBaseLocation = GetStartLocation(acPlayerEngine);
                        // 時間が 0 以下の時は restTime と同じく 1 秒とする
                        float time = 0f < currentChangeCursorData.Time ? currentChangeCursorData.Time : 1f;
                        baseLocation = new Vector2(
                            targetMovingLocation.X - (targetMovingLocation.X - movingBaseLocation.X) * (float)restTime.TotalSeconds / time,
                            targetMovingLocation.Y - (targetMovingLocation.Y - movingBaseLocation.Y) * (float)restTime.TotalSeconds / time);
                    }
                    else
                    {
                        // Time ran out, so the group snaps to the target and the transition ends.
                        baseLocation = targetMovingLocation;
                        currentChangeCursorData = null;

                        return;
                    }
                }
                else
                {
                    // On the untimed path each axis moves an eighth of the gap. A step under one
                    // pixel snaps that axis onto the target: a 6 px gap gives 0.75 and snaps.
                    Vector2 diff = (targetMovingLocation - baseLocation) / DivideSlowdown;
                    if (1.0f > Math.Abs(diff.X))
                    {
                        diff.X = 0;
                        baseLocation.X = targetMovingLocation.X;
                    }
                    if (1.0f > Math.Abs(diff.Y))
                    {
                        diff.Y = 0;
                        baseLocation.Y = targetMovingLocation.Y;
                    }
                    // Both axes have snapped, so the transition ends and input handling resumes on
                    // the next update.
                    if (Vector2.Zero == diff)
                    {
                        baseLocation = targetMovingLocation;
                        currentChangeCursorData = null;
                    }
                    else
                        baseLocation += diff;
                }
            }
        }

        /// <summary>
        /// Empty override, so no collision work runs for a cursor.
        /// </summary>
        public override void UpdateCollision(ACPlayerEngine acPlayerEngine)
        {
        }

        public override void Draw(SpriteBatch sb, DrawParam drawParam)
        {
            // Skipped when hidden unless a transition is still running, so leave transitions stay
            // visible.
            if ((null == SrcData) || ((!Show) && (null == currentChangeCursorData)))
                return;

            if (null != drawParam)
                drawParam.CopyTo(DrawParam);
            // The group is drawn at the transition offset. Unless the data has Show off, the
            // cursor image is drawn on top at that offset plus Location, so both slide together.
            DrawParam.Offset += baseLocation;
            foreach (DrawObject drawObject in selectLayoutObjects)
                drawObject.Draw(sb, DrawParam);

            // カーソル表示
            if (transparent)
                return;
            DrawParam.Offset += Location;
            if (null != SrcData.CursorData)
                SrcData.CursorData.Draw(sb, StatusData, FrameIndex, FrameTime, DrawParam);
        }

        /// <summary>
        /// Converts a page grid position to a pixel offset in whole viewports. On a 1280×720
        /// viewport, page (2,1) gives (1280, 0) and page (1,0) gives (0, −720).
        /// </summary>
        private Vector2 GetPageLocation(ACPlayerEngine acPlayerEngine, Point page)
        {
            return new Vector2(
                acPlayerEngine.Viewport.Width * (page.X - 1),
                acPlayerEngine.Viewport.Height * (page.Y - 1));
        }
        private Vector2 GetStartLocation(ACPlayerEngine acPlayerEngine)
        {
            // The start is the page offset during an enter transition and the centre otherwise.
            Point page = (null != currentChangeCursorData && currentChangeCursorData != SrcData.LeaveChangeCursorData) ? currentChangeCursorData.Page : CenterPage;

            return GetPageLocation(acPlayerEngine, page);
        }
        private Vector2 GetTargetLocation(ACPlayerEngine acPlayerEngine)
        {
            // The target is the page offset during a leave transition and the centre otherwise.
            Point page = (null != currentChangeCursorData && currentChangeCursorData != SrcData.EnterChangeCursorData) ? currentChangeCursorData.Page : CenterPage;

            return GetPageLocation(acPlayerEngine, page);
        }

        public override void UpdateStatusData(bool init)
        {
            // リンクするカーソルグループも表示
            base.UpdateStatusData(init);
            // After the base update, each group member refreshes with init false. With
            // ShowLinkCursorGroupAll, the parts' sub-cursors refresh too.
            if (null == selectLayoutObjects)
                return;
            foreach (DrawObject drawObject in selectLayoutObjects)
            {
                IMenuLayoutObject menuLayoutObject = drawObject as IMenuLayoutObject;
                if (null != menuLayoutObject)
                    menuLayoutObject.UpdateStatusData(false);   // 更新はパーツに対して行う

                if (SrcData.ShowLinkCursorGroupAll)
                {
                    PartsLayoutObject partsLayoutObject = drawObject as PartsLayoutObject;
                    if ((null != partsLayoutObject) && partsLayoutObject.SrcData.UseSubCursor && (null != partsLayoutObject.SubCursorLayoutObject))
                        partsLayoutObject.SubCursorLayoutObject.UpdateStatusData(false);
                }
            }

            return;
        }

        /// <summary>
        /// カーソルを指定した(登録されている)項目に移動させる
        /// </summary>
        /// <param name="idx">項目番号</param>
        /// <returns>正しく移動した場合は true を、それ以外はfalse</returns>
        public bool SetCursor(int idx)
        {
            // Negative indices clamp to 0. The move goes through MoveCursor by the difference, so
            // an unselectable target keeps stepping by that same difference: going from 1 to 3
            // with entry 3 unselectable, the next try is 5 wrapped to the group size. Returns true
            // whenever idx differed from selectIdx, wherever the cursor lands.
            if (0 > idx)
                idx = 0;

            if (selectIdx != idx)
            {
                selectIdx = MoveCursor(idx - selectIdx);

                return true;
            }

            return false;
        }

        public bool LinkMemory(bool setMemory)
        {
            // Without a memory item nothing is stored or read, and the result is false. Otherwise
            // true stores selectIdx and returns true, while false moves to the stored index and
            // returns SetCursor's result.
            if (null == SrcData.MemoryItem)
                return false;

            if (setMemory)
            {
                SrcData.MemoryItem.Value = selectIdx;
                return true;
            }

            return SetCursor((int)SrcData.MemoryItem.Value);
        }

        private ItemLayoutObject GetItemLayoutObject(int idx)
        {
            // A step of 0 snaps idx forward to the first button or item at or after it. A wrap
            // onto index 0 is redirected to 1 only when idx is above 0. Button entries then yield
            // null through the cast.
            idx = MoveCursor(idx, 0, (0 < idx));

            return ((null != selectLayoutObjects) && (0 <= idx) && (selectLayoutObjects.Length > idx)) ? selectLayoutObjects[idx] as ItemLayoutObject : null;
        }
        /// <summary>
        /// Null when the entry is not an item or has no layout data.
        /// </summary>
        private ItemData GetItemData(int idx)
        {
            ItemLayoutObject itemLayoutObject = GetItemLayoutObject(idx);
            if (null == itemLayoutObject)
                return null;

            ItemLayoutData itemLayoutData = itemLayoutObject.SrcData;
            if (null == itemLayoutData)
                return null;

            return itemLayoutData.ItemData;
        }
    }
}
