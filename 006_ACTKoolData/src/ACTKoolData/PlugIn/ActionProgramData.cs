/*
 * Describes one step of a gadget's action program as content data. It names the animation action
 * and status to play and holds movement and jump settings. It also holds optional side effects:
 * changing or copying a memory value, showing a message, destroying the object, attacking, handing
 * over an item, changing a switch, playing a sound effect or changing BGM. Each side effect pairs
 * a true/false flag with one or more names, and the objects those names stand for are excluded
 * from XML, so content stores only names. Initialize links the animation action and status through
 * the gadget's anime data, then points every branch condition at its target program. The other
 * excluded links are not set by it.
 */
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using ACTKoolData.Animation;
using ACTKoolData.Material;
using ACTKoolData.Menu;

namespace ACTKoolData.PlugIn
{
    /// <summary>
    /// 「アクションプログラム」データ部品クラス
    /// </summary>
    public class ActionProgramData : NameData
    {
        #region フィールド

        /// <summary>
        /// 分岐条件データ配列
        /// </summary>
        private ActionProgramBranchConditionData[] actionProgramBranchConditionDatas;

        /// <summary>
        /// 「アニメーションアクション」名
        /// </summary>
        private string animeActionName;

        /// <summary>
        /// 「アニメーションアクション」データ
        /// </summary>
        private AnimeActionData animeActionData;

        /// <summary>
        /// 「アニメーションステータス」名
        /// </summary>
        private string animeStatusName;

        /// <summary>
        /// 「アニメーションステータス」データ
        /// </summary>
        private StatusData animeStatusData;

        /// <summary>
        /// 移動方向
        /// </summary>
        private DirType moveDir;

        /// <summary>
        /// 「ジャンプする」フラグ
        /// </summary>
        private bool jump;

        /// <summary>
        /// 「プレイヤーに寄ってくる」フラグ
        /// </summary>
        private bool toPlayer;

        /// <summary>
        /// 「自動的にUターンする」フラグ
        /// </summary>
        private bool freeway;

        /// <summary>
        /// 「プレイヤーに向く」フラグ
        /// </summary>
        private bool touchLockOn;

        /// <summary>
        /// 「固定方向」
        /// </summary>
        private bool fixedDir;

        /// <summary>
        /// 「提示速度」
        /// </summary>
        private float moveSpeed;

        /// <summary>
        /// 「提示ジャンプ初速度」
        /// </summary>
        private float jumpSpeed;

        /// <summary>
        /// 「メモリ変更」フラグ
        /// </summary>
        private bool changeMemory;

        /// <summary>
        /// 「変更先メモリ名」
        /// </summary>
        private string changeMemoryName;

        /// <summary>
        /// 「変更先メモリ項目」
        /// </summary>
        private MemoryItem changeMemoryItem;

        /// <summary>
        /// 「変更の種類」
        /// </summary>
        private MemoryChangeType changeType;

        /// <summary>
        /// 「変更数値」
        /// </summary>
        private float changeMemoryValue;

        /// <summary>
        /// 「コピー先メモリ名」
        /// </summary>
        private string copyMemoryName;

        /// <summary>
        /// 「コピー先メモリ項目」
        /// </summary>
        private MemoryItem copyMemoryItem;

        /// <summary>
        /// 「メッセージ表示」フラグ
        /// </summary>
        private bool showMessage;

        /// <summary>
        /// 「メッセージウィンドウ名」
        /// </summary>
        private string messageWindowName;

        /// <summary>
        /// 「メッセージウィンドウ部品」データ
        /// </summary>
        private PartsData messageWindowParts;

        /// <summary>
        /// 「メッセージテキスト名」
        /// </summary>
        private string messageTextName;

        /// <summary>
        /// 「メッセージテキスト項目」
        /// </summary>
        private TextItem messageTextItem;

        /// <summary>
        /// 「メッセージオフセット」
        /// </summary>
        private Vector2 messageOffset;

        /// <summary>
        /// 「メッセージサイズ」
        /// </summary>
        private Vector2 messageSize;

        /// <summary>
        /// 「操作物体を始末する」フラグ
        /// </summary>
        private bool destroy;

        /// <summary>
        /// 「攻撃アニメ」フラグ
        /// </summary>
        private bool attack;

        /// <summary>
        /// 攻撃マップタグの実体インデックス
        /// </summary>
        private byte attackIndex;

        /// <summary>
        /// 「アイテムを受け渡し」フラグ
        /// </summary>
        private bool transferItem;

        /// <summary>
        /// 「アイテム名」
        /// </summary>
        private string transferItemName;

        /// <summary>
        /// 「アイテムデータ」
        /// </summary>
        private ItemData transferItemData;

        /// <summary>
        /// 「スイッチを変更する」フラグ
        /// </summary>
        private bool changeSwitch;

        /// <summary>
        /// 「スイッチのON/OFF」フラグ
        /// </summary>
        private bool changeSwitchOn;

        /// <summary>
        /// 「変更スイッチ名」
        /// </summary>
        private string changeSwitchName;

        /// <summary>
        /// 「変更スイッチ項目」
        /// </summary>
        private SwitchItem changeSwitchItem;

        /// <summary>
        /// 「効果音演奏」フラグ
        /// </summary>
        private bool playSE;

        /// <summary>
        /// 「効果音名」
        /// </summary>
        private string playSEName;

        /// <summary>
        /// 「効果音項目」
        /// </summary>
        private SEItem playSEItem;

        /// <summary>
        /// 「BGM変更」フラグ
        /// </summary>
        private bool changeBGM;

        /// <summary>
        /// 「BGM名」
        /// </summary>
        private string changeBGMName;

        /// <summary>
        /// 「BGM項目」
        /// </summary>
        private BGMItem changeBGMItem;

        #endregion

        #region プロパティ

        /// <summary>
        /// 「分岐条件データ」配列プロパティ
        /// </summary>
        public ActionProgramBranchConditionData[] ActionProgramBranchConditionDatas
        {
            // This array is marked neither optional nor ignored, so the content serializer expects
            // its element. Initialize loops over it directly, so it must not be null. An empty
            // array just means no branch targets are linked.
            get { return actionProgramBranchConditionDatas; }
            set { actionProgramBranchConditionDatas = value; }
        }

        /// <summary>
        /// 「アニメーションアクション名」プロパティ
        /// </summary>
        public string AnimeActionName
        {
            // This name is required in XML. Initialize hands it to the anime data's GetActionData,
            // and the action returned there is the one searched for AnimeStatusName.
            get { return animeActionName; }
            set { animeActionName = value; }
        }

        /// <summary>
        /// 「アニメーションアクションデータ」プロパティ
        /// XMLの入出力から除外する
        /// </summary>
        [ContentSerializerIgnore()]
        public AnimeActionData AnimeActionData
        {
            // This is a runtime link only. It is left untouched until Initialize sees non-null
            // anime data. It becomes null if GetActionData finds nothing for the name, and the
            // status lookup is then skipped.
            get { return animeActionData; }
            set { animeActionData = value; }
        }

        /// <summary>
        /// 「アニメーションステータス名」プロパティ
        /// </summary>
        public string AnimeStatusName
        {
            // The status lookup is made on the resolved action rather than on the anime data, so
            // this name only has meaning relative to AnimeActionName.
            get { return animeStatusName; }
            set { animeStatusName = value; }
        }

        /// <summary>
        /// 「アニメーションステータスデータ」プロパティ
        /// XMLの入出力から除外する
        /// </summary>
        [ContentSerializerIgnore()]
        public StatusData AnimeStatusData
        {
            // Initialize does not clear this link when the anime data or the action is missing, so
            // a value set earlier survives such a call.
            get { return animeStatusData; }
            set { animeStatusData = value; }
        }

        /// <summary>
        /// 移動方向プロパティ
        /// </summary>
        [ContentSerializerAttribute(Optional = true)]
        public DirType MoveDir
        {
            // MoveDir is the only optional movement setting. An omitted element gives the enum's
            // zero value.
            get { return moveDir; }
            set { moveDir = value; }
        }

        /// <summary>
        /// 「ジャンプする」プロパティ
        /// </summary>
        public bool Jump
        {
            // Jump, ToPlayer, Freeway, TouchLockOn and FixedDir have no Optional flag, so each
            // must appear in the XML even when false.
            get { return jump; }
            set { jump = value; }
        }

        /// <summary>
        /// 「プレイヤーに寄ってくる」プロパティ
        /// </summary>
        public bool ToPlayer
        {
            get { return toPlayer; }
            set { toPlayer = value; }
        }

        /// <summary>
        /// 「自動的にUターンする」プロパティ
        /// </summary>
        public bool Freeway
        {
            get { return freeway; }
            set { freeway = value; }
        }

        /// <summary>
        /// 「プレイヤーに向く」プロパティ
        /// </summary>
        public bool TouchLockOn
        {
            get { return touchLockOn; }
            set { touchLockOn = value; }
        }

        /// <summary>
        /// 「固定方向」プロパティ
        /// </summary>
        public bool FixedDir
        {
            get { return fixedDir; }
            set { fixedDir = value; }
        }

        /// <summary>
        /// 「移動速度」プロパティ
        /// </summary>
        public float MoveSpeed
        {
            // MoveSpeed and JumpSpeed are stored exactly as given, with no range or sign check in
            // this class.
            get { return moveSpeed; }
            set { moveSpeed = value; }
        }

        /// <summary>
        /// 「ジャンプ初速度」プロパティ
        /// </summary>
        public float JumpSpeed
        {
            get { return jumpSpeed; }
            set { jumpSpeed = value; }
        }

        /// <summary>
        /// 「メモリを変更する」プロパティ
        /// </summary>
        public bool ChangeMemory
        {
            // ChangeMemory is required in XML while its name, change type, value and copy target
            // are optional. A step with this flag false can therefore omit all of the details.
            get { return changeMemory; }
            set { changeMemory = value; }
        }

        /// <summary>
        /// 「変更先メモリ名」プロパティ
        /// </summary>
        [ContentSerializerAttribute(Optional = true)]
        public string ChangeMemoryName
        {
            // ChangeMemoryName and CopyMemoryName are plain strings. Their matching MemoryItem
            // objects are excluded from XML and are not set by Initialize.
            get { return changeMemoryName; }
            set { changeMemoryName = value; }
        }

        /// <summary>
        /// 「変更先メモリ項目」プロパティ
        /// XMLの入出力から除外する
        /// </summary>
        [ContentSerializerIgnore()]
        public MemoryItem ChangeMemoryItem
        {
            get { return changeMemoryItem; }
            set { changeMemoryItem = value; }
        }

        /// <summary>
        /// 「変更の種類」プロパティ
        /// </summary>
        [ContentSerializerAttribute(Optional = true)]
        public MemoryChangeType ChangeType
        {
            // An omitted ChangeType gives the enum's zero value, and an omitted ChangeMemoryValue
            // below gives 0.
            get { return changeType; }
            set { changeType = value; }
        }

        /// <summary>
        /// 「変更数値」プロパティ
        /// </summary>
        [ContentSerializerAttribute(Optional = true)]
        public float ChangeMemoryValue
        {
            get { return changeMemoryValue; }
            set { changeMemoryValue = value; }
        }

        /// <summary>
        /// 「コピー先メモリ名」プロパティ
        /// </summary>
        [ContentSerializerAttribute(Optional = true)]
        public string CopyMemoryName
        {
            get { return copyMemoryName; }
            set { copyMemoryName = value; }
        }

        /// <summary>
        /// 「コピー先メモリ項目」プロパティ
        /// XMLの入出力から除外する
        /// </summary>
        [ContentSerializerIgnore()]
        public MemoryItem CopyMemoryItem
        {
            // Like ChangeMemoryItem, this MemoryItem link starts null and stays null unless
            // something outside Initialize assigns it.
            get { return copyMemoryItem; }
            set { copyMemoryItem = value; }
        }

        /// <summary>
        /// 「メッセージを表示する」プロパティ
        /// </summary>
        public bool ShowMessage
        {
            // ShowMessage follows the same pattern as ChangeMemory: a required flag, optional
            // window and text names, and runtime-only PartsData and TextItem links that Initialize
            // leaves untouched.
            get { return showMessage; }
            set { showMessage = value; }
        }

        /// <summary>
        /// 「メッセージウィンドウ名」プロパティ
        /// </summary>
        [ContentSerializerAttribute(Optional = true)]
        public string MessageWindowName
        {
            get { return messageWindowName; }
            set { messageWindowName = value; }
        }

        /// <summary>
        /// 「メッセージウィンドウ部品」プロパティ
        /// XMLの入出力から除外する
        /// </summary>
        [ContentSerializerIgnore()]
        public PartsData MessageWindowParts
        {
            get { return messageWindowParts; }
            set { messageWindowParts = value; }
        }

        /// <summary>
        /// 「メッセージテキスト名」プロパティ
        /// </summary>
        [ContentSerializerAttribute(Optional = true)]
        public string MessageTextName
        {
            get { return messageTextName; }
            set { messageTextName = value; }
        }

        /// <summary>
        /// 「メッセージテキスト項目」プロパティ
        /// XMLの入出力から除外する
        /// </summary>
        [ContentSerializerIgnore()]
        public TextItem MessageTextItem
        {
            get { return messageTextItem; }
            set { messageTextItem = value; }
        }

        /// <summary>
        /// 「メッセージオフセット」プロパティ
        /// </summary>
        [ContentSerializerAttribute(Optional = true)]
        public Vector2 MessageOffset
        {
            // Vector2 is a value type, so this getter returns a copy. Writing MessageOffset.X
            // directly does not compile; assign a whole new Vector2 instead. An omitted element
            // gives the zero vector.
            get { return messageOffset; }
            set { messageOffset = value; }
        }

        /// <summary>
        /// 「メッセージサイズ」プロパティ
        /// </summary>
        [ContentSerializerAttribute(Optional = true)]
        public Vector2 MessageSize
        {
            // MessageSize has the same copy semantics as MessageOffset. An omitted element gives a
            // zero width and height.
            get { return messageSize; }
            set { messageSize = value; }
        }

        /// <summary>
        /// 「操作物体を始末する」プロパティ
        /// </summary>
        public bool Destroy
        {
            // Destroy is a required flag with no companion data in this class.
            get { return destroy; }
            set { destroy = value; }
        }

        /// <summary>
        /// 「攻撃アニメ」プロパティ
        /// </summary>
        public bool Attack
        {
            get { return attack; }
            set { attack = value; }
        }

        /// <summary>
        /// 攻撃マップタグの実体インデックスプロパティ
        /// </summary>
        [ContentSerializerAttribute(Optional = true)]
        public byte AttackIndex
        {
            // This is a byte index limited to 0 to 255. An omitted element stores 0, which cannot
            // be told apart from an explicit 0.
            get { return attackIndex; }
            set { attackIndex = value; }
        }

        /// <summary>
        /// 「アイテムを受け渡し」プロパティ
        /// </summary>
        public bool TransferItem
        {
            // TransferItem is a required flag. The item name is optional, and the ItemData link is
            // excluded from XML and not set by Initialize.
            get { return transferItem; }
            set { transferItem = value; }
        }

        /// <summary>
        /// 「アイテム名」プロパティ
        /// </summary>
        [ContentSerializerAttribute(Optional = true)]
        public string TransferItemName
        {
            get { return transferItemName; }
            set { transferItemName = value; }
        }

        /// <summary>
        /// 「アイテムデータ」プロパティ
        /// XMLの入出力から除外する
        /// </summary>
        [ContentSerializerIgnore()]
        public ItemData TransferItemData
        {
            get { return transferItemData; }
            set { transferItemData = value; }
        }

        /// <summary>
        /// 「スイッチを変更する」プロパティ
        /// </summary>
        public bool ChangeSwitch
        {
            get { return changeSwitch; }
            set { changeSwitch = value; }
        }

        /// <summary>
        /// 「スイッチをON/OFFする」プロパティ
        /// </summary>
        [ContentSerializerAttribute(Optional = true)]
        public bool ChangeSwitchOn
        {
            // This flag is optional, so an omitted element stores false. That value cannot be told
            // apart from an explicit false.
            get { return changeSwitchOn; }
            set { changeSwitchOn = value; }
        }

        /// <summary>
        /// 「変更スイッチ名」プロパティ
        /// </summary>
        [ContentSerializerAttribute(Optional = true)]
        public string ChangeSwitchName
        {
            get { return changeSwitchName; }
            set { changeSwitchName = value; }
        }

        /// <summary>
        /// 「変更スイッチ項目」プロパティ
        /// XMLの入出力から除外する
        /// </summary>
        [ContentSerializerIgnore()]
        public SwitchItem ChangeSwitchItem
        {
            get { return changeSwitchItem; }
            set { changeSwitchItem = value; }
        }

        /// <summary>
        /// 「効果音演奏」プロパティ
        /// </summary>
        public bool PlaySE
        {
            // PlaySE and ChangeBGM below follow the same layout: a required flag, an optional name
            // and a runtime-only item link.
            get { return playSE; }
            set { playSE = value; }
        }

        /// <summary>
        /// 「効果音名」プロパティ
        /// </summary>
        [ContentSerializerAttribute(Optional = true)]
        public string PlaySEName
        {
            get { return playSEName; }
            set { playSEName = value; }
        }

        /// <summary>
        /// 「効果音項目」プロパティ
        /// XMLの入出力から除外する
        /// </summary>
        [ContentSerializerIgnore()]
        public SEItem PlaySEItem
        {
            get { return playSEItem; }
            set { playSEItem = value; }
        }

        /// <summary>
        /// 「BGM変更」プロパティ
        /// </summary>
        public bool ChangeBGM
        {
            get { return changeBGM; }
            set { changeBGM = value; }
        }

        /// <summary>
        /// 「BGM名」プロパティ
        /// </summary>
        [ContentSerializerAttribute(Optional = true)]
        public string ChangeBGMName
        {
            get { return changeBGMName; }
            set { changeBGMName = value; }
        }

        /// <summary>
        /// 「BGM項目」プロパティ
        /// XMLの入出力から除外する
        /// </summary>
        [ContentSerializerIgnore()]
        public BGMItem ChangeBGMItem
        {
            get { return changeBGMItem; }
            set { changeBGMItem = value; }
        }

        #endregion

        /// <summary>
        /// 初期化メソッド
        /// </summary>
        public void Initialize(AnimeGadgetData animeGadgetData)
        {
            // 「アニメーションアクション」名からアニメーションアクションデータを起動する
            if (animeGadgetData.CreateParam.AnimeData != null)
            {
                // animeGadgetData and its CreateParam are dereferenced without checks, so both
                // must be non-null. Only AnimeData may be null, and that skips the animation
                // links. Example: if AnimeData is present and GetActionData returns null,
                // AnimeActionData becomes null and AnimeStatusData keeps its earlier value. The
                // branch loop always runs afterwards, whether or not AnimeData is present, and
                // overwrites each branch's target with the gadget's lookup result for its name.
                AnimeActionData = animeGadgetData.CreateParam.AnimeData.GetActionData(AnimeActionName);
                // 「アニメーションステータス」名からアニメーションステータスデータを起動する
                if (AnimeActionData != null)
                    AnimeStatusData = AnimeActionData.GetStatusData(AnimeStatusName);
            }

            // 項目の数だけ繰り返す
            foreach (ActionProgramBranchConditionData branch
                in ActionProgramBranchConditionDatas)
            {
                // 分岐アクションプログラムデータを起動
                branch.BranchActionProgramData = 
                    animeGadgetData.GetActionProgramData(branch.BranchActionProgramName);
            }
        }
    }
}
