/*
 * Stores one branch condition of an action program as content data: the name of the program to
 * branch to, a set of true/false condition flags (walls, holes, floor, damage, camera, player),
 * two player directions, a player search count and a probability setting. The content serializer
 * reads and writes the target program's name but excludes the resolved target program.
 * ActionProgramData.Initialize fills that target at run time by passing the name to the owning
 * gadget's lookup. Every other member is marked optional, so XML that leaves it out gets the
 * field's default: false, 0 or the enum's zero value. The class only holds state; no getter or
 * setter has a side effect.
 */
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Content;

namespace ACTKoolData.PlugIn
{
    /// <summary>
    /// 「アクションプログラム」データ部品分岐条件クラス
    /// </summary>
    public class ActionProgramBranchConditionData : BranchConditionData
    {
        #region フィールド

        /// <summary>
        /// 分岐アクションプログラム名
        /// </summary>
        private string branchActionProgramName;

        /// <summary>
        /// 分岐アクションプログラムデータ
        /// </summary>
        private ActionProgramData branchActionProgramData;

        /// <summary>
        /// 「デフォルト入力してない」フラグ
        /// </summary>
        private bool noInput;

        /// <summary>
        /// 「壁に接触した」フラグ
        /// </summary>
        private bool hitWall;

        /// <summary>
        /// 「上昇の限界点である」フラグ
        /// </summary>
        private bool peakJump;

        /// <summary>
        /// 「床に乗っている」フラグ
        /// </summary>
        private bool floor;

        /// <summary>
        /// 「穴の前である」フラグ
        /// </summary>
        private bool hole;

        /// <summary>
        /// 「進行方向に壁があるかどうか」フラグ
        /// </summary>
        private bool existWall;

        /// <summary>
        /// 「進行方向に穴があるかどうか」フラグ
        /// </summary>
        private bool nextHole;

        /// <summary>
        /// 「相手物体にあたった」フラグ
        /// </summary>
        private bool hitObject;

        /// <summary>
        /// 「人型の足音がした」フラグ
        /// </summary>
        private bool step;

        /// <summary>
        /// 「ダメージを受けた」フラグ
        /// </summary>
        private bool damage;

        /// <summary>
        /// 「HPが0である」フラグ
        /// </summary>
        private bool zeroHP;

        /// <summary>
        /// 「カメラ枠外である」フラグ
        /// </summary>
        private bool outOfCamera;

        /// <summary>
        /// 「ロックオン中である」フラグ
        /// </summary>
        private bool lockOn;

        /// <summary>
        /// 「プレイヤーを探す」フラグ
        /// </summary>
        private bool checkPlayer;

        /// <summary>
        /// プレイヤーの方角
        /// </summary>
        private DirType playerDir;

        /// <summary>
        /// 「プレイヤーと向かい合っている」フラグ
        /// </summary>
        private bool faceToFacePlayer;

        /// <summary>
        /// 「プレイヤーに触れている」フラグ
        /// </summary>
        private bool hitPlayer;

        /// <summary>
        /// 「プレイヤーに近づいている」フラグ
        /// </summary>
        private bool nearPlayer;

        /// <summary>
        /// 「プレイヤー探索回数」
        /// </summary>
        private byte playerSearchCount;

        /// <summary>
        /// 「プレイヤーの向きをチェックする」フラグ
        /// </summary>
        private bool checkPlayerFaceDir;

        /// <summary>
        /// 「プレイヤーの向きを除外する」フラグ
        /// </summary>
        private bool checkPlayerFaceDirExcept;

        /// <summary>
        /// プレイヤーの向き
        /// </summary>
        private DirType playerFaceDir;

        /// <summary>
        /// 「確率判定を行う」フラグ
        /// </summary>
        private bool usePercent;

        /// <summary>
        /// 「確率」
        /// </summary>
        private float percent;

        /// <summary>
        /// 「アニメーションが終わった時」フラグ
        /// </summary>
        private bool endAnime;

        #endregion

        #region プロパティ

        /// <summary>
        /// 「分岐アクションプログラム名」プロパティ
        /// </summary>
        public string BranchActionProgramName
        {
            // This is the only serialized member here without Optional=true, so the content
            // serializer expects it in every branch entry. ActionProgramData.Initialize passes it
            // unchanged to GetActionProgramData to find the target program, so its spelling must
            // match a program name known to the gadget.
            get { return branchActionProgramName; }
            set { branchActionProgramName = value; }
        }

        /// <summary>
        /// 「分岐アクションプログラムデータ」プロパティ
        /// XMLの入出力から除外する
        /// </summary>
        [ContentSerializerIgnore()]
        public ActionProgramData BranchActionProgramData
        {
            // This property is excluded from XML and is never read back from content. It stays
            // null until ActionProgramData.Initialize runs, so code that follows a branch must run
            // after Initialize. Only the name links this entry to its target, and the target is
            // not written inline inside the entry.
            get { return branchActionProgramData; }
            // Initialize overwrites this link on every call, so any value set here by hand is
            // replaced if Initialize runs afterwards.
            set { branchActionProgramData = value; }
        }

        /// <summary>
        /// 「デフォルト入力してない」プロパティ
        /// </summary>
        [ContentSerializerAttribute(Optional=true)]
        public bool NoInput
        {
            // A missing XML element leaves this flag and each optional flag below it false. Only
            // flags written as true in content differ from a freshly constructed object.
            get { return noInput; }
            set { noInput = value; }
        }

        /// <summary>
        /// 「壁に接触した」プロパティ
        /// </summary>
        [ContentSerializerAttribute(Optional = true)]
        public bool HitWall
        {
            // Each flag is an independent field. The class does not stop several of them being
            // true at the same time.
            get { return hitWall; }
            set { hitWall = value; }
        }

        /// <summary>
        /// 「上昇の限界点になった」プロパティ
        /// </summary>
        [ContentSerializerAttribute(Optional = true)]
        public bool PeakJump
        {
            get { return peakJump; }
            set { peakJump = value; }
        }

        /// <summary>
        /// 「床に乗っている」プロパティ
        /// </summary>
        [ContentSerializerAttribute(Optional = true)]
        public bool Floor
        {
            get { return floor; }
            set { floor = value; }
        }

        /// <summary>
        /// 「穴の前である」プロパティ
        /// </summary>
        [ContentSerializerAttribute(Optional = true)]
        public bool Hole
        {
            get { return hole; }
            set { hole = value; }
        }

        /// <summary>
        /// 「進行方向に壁があるかどうか」プロパティ
        /// </summary>
        [ContentSerializerAttribute(Optional = true)]
        public bool ExistWall
        {
            get { return existWall; }
            set { existWall = value; }
        }

        /// <summary>
        /// 「進行方向に穴があるかどうか」プロパティ
        /// </summary>
        [ContentSerializerAttribute(Optional = true)]
        public bool NextHole
        {
            get { return nextHole; }
            set { nextHole = value; }
        }

        /// <summary>
        /// 「相手物体にあたった」プロパティ
        /// </summary>
        [ContentSerializerAttribute(Optional = true)]
        public bool HitObject
        {
            get { return hitObject; }
            set { hitObject = value; }
        }

        /// <summary>
        /// 「人型の足音がした」プロパティ
        /// </summary>
        [ContentSerializerAttribute(Optional = true)]
        public bool Step
        {
            get { return step; }
            set { step = value; }
        }

        /// <summary>
        /// 「ダメージを受けた」プロパティ
        /// </summary>
        [ContentSerializerAttribute(Optional = true)]
        public bool Damage
        {
            get { return damage; }
            set { damage = value; }
        }

        /// <summary>
        /// 「HPが0である」プロパティ
        /// </summary>
        [ContentSerializerAttribute(Optional = true)]
        public bool ZeroHP
        {
            get { return zeroHP; }
            set { zeroHP = value; }
        }

        /// <summary>
        /// 「カメラ画面外である」プロパティ
        /// </summary>
        [ContentSerializerAttribute(Optional = true)]
        public bool OutOfCamera
        {
            get { return outOfCamera; }
            set { outOfCamera = value; }
        }

        /// <summary>
        /// 「ロックオンしている」プロパティ
        /// </summary>
        [ContentSerializerAttribute(Optional = true)]
        public bool LockOn
        {
            get { return lockOn; }
            set { lockOn = value; }
        }

        /// <summary>
        /// 「プレイヤーを探す」プロパティ
        /// </summary>
        [ContentSerializerAttribute(Optional = true)]
        public bool CheckPlayer
        {
            // CheckPlayer and PlayerDir are stored separately. Setting one does not change or
            // check the other.
            get { return checkPlayer; }
            set { checkPlayer = value; }
        }

        /// <summary>
        /// 「プレイヤーの方角」プロパティ
        /// </summary>
        [ContentSerializerAttribute(Optional = true)]
        public DirType PlayerDir
        {
            // An omitted element leaves this DirType at the enum's zero value, the same value an
            // explicit zero would give.
            get { return playerDir; }
            set { playerDir = value; }
        }

        /// <summary>
        /// 「プレイヤーと向かい合っている」プロパティ
        /// </summary>
        [ContentSerializerAttribute(Optional = true)]
        public bool FaceToFacePlayer
        {
            get { return faceToFacePlayer; }
            set { faceToFacePlayer = value; }
        }

        /// <summary>
        /// 「プレイヤーに触れている」プロパティ
        /// </summary>
        [ContentSerializerAttribute(Optional = true)]
        public bool HitPlayer
        {
            get { return hitPlayer; }
            set { hitPlayer = value; }
        }

        /// <summary>
        /// 「プレイヤーに近づいている」プロパティ
        /// </summary>
        [ContentSerializerAttribute(Optional = true)]
        public bool NearPlayer
        {
            get { return nearPlayer; }
            set { nearPlayer = value; }
        }

        /// <summary>
        /// 「プレイヤー探索回数」プロパティ
        /// </summary>
        [ContentSerializerAttribute(Optional = true)]
        public byte PlayerSearchCount
        {
            // This is stored as a byte, so it holds only 0 to 255. Larger counts cannot be
            // represented, and an omitted element gives 0.
            get { return playerSearchCount; }
            set { playerSearchCount = value; }
        }

        /// <summary>
        /// 「プレイヤーの向きをチェックする」プロパティ
        /// </summary>
        [ContentSerializerAttribute(Optional = true)]
        public bool CheckPlayerFaceDir
        {
            // CheckPlayerFaceDir, CheckPlayerFaceDirExcept and PlayerFaceDir are three separate
            // members. Nothing here stops both check flags from being true together.
            get { return checkPlayerFaceDir; }
            set { checkPlayerFaceDir = value; }
        }

        /// <summary>
        /// 「プレイヤーの向きを除外する」プロパティ
        /// </summary>
        [ContentSerializerAttribute(Optional = true)]
        public bool CheckPlayerFaceDirExcept
        {
            get { return checkPlayerFaceDirExcept; }
            set { checkPlayerFaceDirExcept = value; }
        }

        /// <summary>
        /// 「プレイヤーの向き」プロパティ
        /// </summary>
        [ContentSerializerAttribute(Optional = true)]
        public DirType PlayerFaceDir
        {
            // When omitted from XML, this gets the enum's zero value independently of the two
            // check flags above.
            get { return playerFaceDir; }
            set { playerFaceDir = value; }
        }

        /// <summary>
        /// 「確率判定を行う」プロパティ
        /// </summary>
        [ContentSerializerAttribute(Optional = true)]
        public bool UsePercent
        {
            // UsePercent and Percent are separate members. Setting one does not set the other.
            get { return usePercent; }
            set { usePercent = value; }
        }

        /// <summary>
        /// 「確率」プロパティ
        /// </summary>
        [ContentSerializerAttribute(Optional = true)]
        public float Percent
        {
            // Percent is a float with no range check in this class. An omitted element stores 0,
            // whatever UsePercent holds.
            get { return percent; }
            set { percent = value; }
        }

        /// <summary>
        /// 「アニメーションが終わった時」プロパティ
        /// </summary>
        [ContentSerializerAttribute(Optional = true)]
        public bool EndAnime
        {
            // This is the last condition member. Like the others it is plain stored state, and its
            // getter and setter have no side effect.
            get { return endAnime; }
            set { endAnime = value; }
        }

        #endregion
    }
}
