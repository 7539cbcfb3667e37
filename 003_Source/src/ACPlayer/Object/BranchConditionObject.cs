/*
 * Decides each frame whether a branch fires by checking up to four kinds of condition from
 * BranchConditionData: controller buttons, elapsed time, a switch and a memory value. The And flag
 * chooses how they combine: in And mode any failing condition ends Update with IsBranch false, and
 * in Or mode any passing condition ends it with IsBranch true. Conditions whose data is absent are
 * skipped. The generic subclass only adds a SrcData holder for derived types that supply the
 * BranchConditionData.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ACTKoolData;
using ACTKoolData.Animation;
using ACTKoolData.PlugIn;

namespace ACPlayer.Object
{
    /// <summary>
    /// 分岐条件オブジェクト
    /// </summary>
    public abstract class BranchConditionObject
    {
        /// <summary>
        /// 分岐条件データ
        /// </summary>
        protected abstract BranchConditionData BranchConditionData { get; }

        /// <summary>
        /// 分岐したか
        /// </summary>
        public bool IsBranch { get; protected set; }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="acPlayerEngine">アヴギラス・プレイヤー・エンジン</param>
        public virtual void Initialize(ACPlayerEngine acPlayerEngine)
        {
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="acPlayerEngine">アヴギラス・プレイヤー・エンジン</param>
        /// <param name="controllerType">コントローラ種別</param>
        /// <param name="elapsedTime">経過時間</param>
        public void Update(ACPlayerEngine acPlayerEngine, ControllerType controllerType, TimeSpan elapsedTime)
        {
            BranchConditionData srcData = BranchConditionData;
            // Without condition data the branch never fires.
            if (srcData == null)
            {
                IsBranch = false;
                return;
            }

            // This starting value is what an early return leaves in place: true in Or mode, where
            // a passing condition returns, and false in And mode, where a failing condition
            // returns.
            IsBranch = !srcData.And;
            //操作
            if (srcData.ButtonConditionDatas != null)
            {
                // Each outer entry is a group whose buttons are ORed, and the groups are ANDed, so
                // input ends true only if every group has at least one button that
                // IsControllerBranch reports. An empty outer array leaves input true, and an empty
                // group makes it false.
                bool input = true;
                for (int i = 0; i < srcData.ButtonConditionDatas.Length; i++)
                {
                    input = false;
                    for (int j = 0; j < srcData.ButtonConditionDatas[i].Length; j++)
                    {
                        if (acPlayerEngine.IsControllerBranch(controllerType, srcData.ButtonConditionDatas[i][j]))
                        {
                            input = true;
                            break;
                        }
                    }
                    if (!input)
                        break;
                }

                // The same pattern repeats for each condition: a pass returns in Or mode, a fail
                // returns in And mode, and otherwise checking falls through to the next condition.
                if (input)
                {
                    if (!srcData.And)
                        return;
                }
                else if (srcData.And)
                    return;
            }
            //時間
            if (srcData.CheckTime)
            {
                // Passes only once elapsed time is strictly greater than Time seconds; e.g. with
                // Time 3, an elapsed time of exactly 3.0 s still fails.
                if (srcData.Time < elapsedTime.TotalSeconds)
                {
                    if (!srcData.And)
                        return;
                }
                else if (srcData.And)
                    return;
            }
            //スイッチ
            if (srcData.CheckSwitchItem != null)
            {
                // Passes when the switch's current On state equals CheckSwitchOn, so a condition
                // can wait for either on or off.
                if (srcData.CheckSwitchItem.On == srcData.CheckSwitchOn)
                {
                    if (!srcData.And)
                        return;
                }
                else if (srcData.And)
                    return;
            }
            //メモリー
            if (srcData.CheckMemoryItem != null)
            {
                // The memory value is compared with another memory item's value when one is set,
                // otherwise with the constant CompareValue.
                float cmp = srcData.CompareMemoryItem == null ? srcData.CompareValue : srcData.CompareMemoryItem.Value;

                bool input = false;
                // A CompareType not listed here leaves input false and counts as a failed
                // condition.
                switch (srcData.CompareType)
                {
                    case CompareType.Equal: input = srcData.CheckMemoryItem.Value == cmp; break;
                    case CompareType.NotEqual: input = srcData.CheckMemoryItem.Value != cmp; break;
                    case CompareType.Large: input = srcData.CheckMemoryItem.Value > cmp; break;
                    case CompareType.Small: input = srcData.CheckMemoryItem.Value < cmp; break;
                    case CompareType.LargeEqual: input = srcData.CheckMemoryItem.Value >= cmp; break;
                    case CompareType.SmallEqual: input = srcData.CheckMemoryItem.Value <= cmp; break;
                }

                if (input)
                {
                    if (!srcData.And)
                        return;
                }
                else if (srcData.And)
                    return;
            }

            // Reached only without an early return: in And mode every present condition passed,
            // giving true (also when none is present); in Or mode none passed, giving false (also
            // when none is present).
            IsBranch = srcData.And;
        }
    }

    /// <summary>
    /// 分岐条件オブジェクト
    /// </summary>
    /// <typeparam name="T">拡張データ</typeparam>
    public abstract class BranchConditionObject<T> : BranchConditionObject
    {
        #region プロパティ
        /// <summary>
        /// 自身のデータ
        /// </summary>
        public T SrcData { get; set; }
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public BranchConditionObject()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="srcData">元データ</param>
        public BranchConditionObject(T srcData)
        {
            this.SrcData = srcData;
        }
    }
}
