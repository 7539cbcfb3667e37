/*
 * Holds one shot definition for an anime gadget: which gadget to emit by name, how many to create
 * at once and at what interval, how many times, how the shots move and which direction they take.
 * AnimeGadgetName is read from content while AnimeGadgetData is marked ContentSerializerIgnore, so
 * the gadget object stays null until some code assigns it. The properties from LinkParentDir on
 * are marked Optional, so content without them still deserializes, leaving each at its type's
 * default value.
 */
using System;

using Microsoft.Xna.Framework.Content;

namespace ACTKoolData.PlugIn.AnimeGadgetParam
{
    public class ShotData
    {
        #region アニメギミック名を表すフィールド

        /// <summary>
        /// Only this name, not the gadget object below, is stored in and read from content.
        /// </summary>
        private string animeGadgetName;
        /// <summary>
        /// 射出するアニメギミック名を取得または設定します。
        /// </summary>
        public string AnimeGadgetName
        {
            get { return this.animeGadgetName; }
            set { this.animeGadgetName = value; }
        }

        #endregion

        #region アニメギミックデータを表すフィールド

        /// <summary>
        /// Excluded from serialization, so after loading it holds null until code outside this
        /// class assigns it.
        /// </summary>
        private AnimeGadgetData animeGadgetData;
        /// <summary>
        /// 射出するアニメギミックデータを取得または設定します。
        /// </summary>
        [ContentSerializerIgnore]
        public AnimeGadgetData AnimeGadgetData
        {
            get { return this.animeGadgetData; }
            set { this.animeGadgetData = value; }
        }

        #endregion

        #region コネクタ番号を表すフィールド

        /// <summary>
        /// Stored as a byte, so values run from 0 to 255.
        /// </summary>
        private byte connectIndex;
        /// <summary>
        /// 射出したアニメギミックをアクション毎に描画するか識別する情報を取得または設定します。
        /// </summary>
        public byte ConnectIndex
        {
            get { return this.connectIndex; }
            set { this.connectIndex = value; }
        }

        #endregion

        #region 子オブジェクトかを表すフィールド

        private bool child;
        /// <summary>
        /// 射出アニメギミックの親子関係を設定します。
        /// </summary>
        public bool Child
        {
            get { return this.child; }
            set { this.child = value; }
        }

        #endregion

        #region 子オブジェクトを一括作成／爆発して生成するプロパティ

        /// <summary>
        /// Bomb and Child are independent flags here; this class does not check that they are set
        /// together.
        /// </summary>
        private bool bomb;
        /// <summary>
        /// 子オブジェクトを一斉に作成、子オブジェクトが死亡して親オブジェクトを爆発状態にするかを取得、設定します。
        /// </summary>
        public bool Bomb
        {
            get { return this.bomb; }
            set { this.bomb = value; }
        }

        #endregion

        #region 一度に作成する個数を表すフィールド

        /// <summary>
        /// CreateCount and AttackCount are ushort, so each ranges from 0 to 65535, and nothing here
        /// rejects 0.
        /// </summary>
        private ushort createCount;
        /// <summary>
        /// 一度の射出時に作成されるアニメギミックの数を取得または設定します。
        /// </summary>
        public ushort CreateCount
        {
            get { return this.createCount; }
            set { this.createCount = value;}
        }

        #endregion

        #region 射出するアニメギミックの間隔を表すフィールド

        /// <summary>
        /// Interval has no unit or lower bound enforced in this class.
        /// </summary>
        private float interval;
        /// <summary>
        /// 射出するアニメギミックの間隔を取得または設定します。
        /// </summary>
        public float Interval
        {
            get { return this.interval; }
            set { this.interval = value; }
        }

        #endregion

        #region 射出回数を表すフィールド

        private ushort attackCount;
        /// <summary>
        /// アニメギミックの射出回数を取得または設定します。
        /// </summary>
        public ushort AttackCount
        {
            get { return this.attackCount; }
            set { this.attackCount = value; }
        }

        #endregion

        #region 射出物の移動タイプを表すフィールド

        private ShotMoveType moveType;
        /// <summary>
        /// 射出物の移動の種類を取得または設定します。
        /// </summary>
        public ShotMoveType MoveType
        {
            get { return this.moveType; }
            set { this.moveType = value; }
        }

        #endregion

        #region 親の方向に一致させるかを表すフィールド

        private bool linkParentDir;
        /// <summary>
        /// 射出物の向きを親の向きに一致させるかを取得または設定します。
        /// </summary>
        [ContentSerializer(Optional = true)]
        public bool LinkParentDir
        {
            get { return this.linkParentDir; }
            set { this.linkParentDir = value; }
        }

        #endregion

        #region 射出物の方向を表すフィールド

        private ShotDirType dirType;
        /// <summary>
        /// 射出物の方向を指定する方法を取得または設定します。
        /// </summary>
        [ContentSerializer(Optional = true)]
        public ShotDirType DirType
        {
            get { return this.dirType; }
            set { this.dirType = value; }
        }

        #endregion

        #region 射出角度を表すフィールド

        /// <summary>
        /// Angle and Range are stored as given, with no unit conversion or clamping here.
        /// </summary>
        private float angle;
        /// <summary>
        /// 射出方向の絶対角を取得または設定します。
        /// </summary>
        [ContentSerializer(Optional = true)]
        public float Angle
        {
            get { return this.angle; }
            set { this.angle = value; }
        }

        #endregion

        #region 射出する範囲を表すフィールド

        private float range;
        /// <summary>
        /// 射出する方向の広さ、絶対角からの広がりを取得または設定します。
        /// </summary>
        [ContentSerializer(Optional = true)]
        public float Range
        {
            get { return this.range; }
            set { this.range = value; }
        }

        #endregion

        #region 射出物の射出タイプを表すフィールド

        private ShotTurretType turretType;
        /// <summary>
        /// 射出物の射出タイプを表す列挙型を指定して射出物の動きを変更する方法を取得、設定します。
        /// </summary>
        [ContentSerializer(Optional = true)]
        public ShotTurretType TurretType
        {
            get { return this.turretType; }
            set { this.turretType = value; }
        }

        #endregion
    }
}
