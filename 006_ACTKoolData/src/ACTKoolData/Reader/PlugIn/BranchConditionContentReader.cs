/*
 * Base reader for branch conditions: it fills a BranchConditionData passed in as existingInstance,
 * reading the AND flag, a jagged array of button conditions, an optional time, an optional switch
 * check and an optional memory comparison. Switch and memory items are looked up by name in the
 * MaterialData of the PlugInContentManager's project. Each optional block is read only when its
 * flag is set or its name is non-empty, so the written order must match.
 */
using System;

using Microsoft.Xna.Framework.Content;

using ACTKoolData.Material;
using ACTKoolData.PlugIn;

namespace ACTKoolData.Reader.PlugIn
{
    /// <summary>
    /// 汎用的に使用されている分岐クラスの条件。
    /// </summary>
    /// <typeparam name="T">分岐条件を読み込む共通クラスのジェネリック型。</typeparam>
    public abstract class BranchConditionContentReader<T> : ContentTypeReader<T>
    {
        /// <summary>
        /// existingInstance must be a BranchConditionData, because it is cast, filled in place and
        /// then returned itself.
        /// </summary>
        protected override T Read(ContentReader input, T existingInstance)
        {
            /// 条件を作るのに必要な情報を取得しておく。
            MaterialData materialData = (input.ContentManager as PlugInContentManager).ProjectData.MaterialData;

            /// 受け取れないフィールドがあるのでキャスト。
            BranchConditionData branchConditionData = existingInstance as BranchConditionData;

            /// 配置した条件のフラグを取る。
            branchConditionData.And = input.ReadBoolean();

            branchConditionData.ButtonConditionDatas = input.ReadObject<ButtonConditionData[][]>();

            branchConditionData.CheckTime = input.ReadBoolean();
            if (true == branchConditionData.CheckTime)
                branchConditionData.Time = input.ReadSingle();


            branchConditionData.CheckSwitchName = input.ReadString();

            // An empty switch name means no switch check, and no on/off flag follows in the
            // stream.
            if(branchConditionData.CheckSwitchName != String.Empty)
            {
                branchConditionData.CheckSwitchItem = materialData.GetSwitchItem(branchConditionData.CheckSwitchName);
                branchConditionData.CheckSwitchOn = input.ReadBoolean();
            }


            branchConditionData.CheckMemoryName = input.ReadString();

            if(branchConditionData.CheckMemoryName != String.Empty)
            {
                branchConditionData.CheckMemoryItem = materialData.GetMemoryItem(branchConditionData.CheckMemoryName);

                branchConditionData.CompareType = (CompareType)input.ReadUInt16();

                branchConditionData.CompareMemoryName = input.ReadString();

                // The memory is compared either with another memory, when a name is given, or with
                // a constant float that is read only when the name is empty.
                if(branchConditionData.CompareMemoryName == String.Empty)
                    branchConditionData.CompareValue = input.ReadSingle();
                else
                    branchConditionData.CompareMemoryItem = materialData.GetMemoryItem(branchConditionData.CompareMemoryName);
            }

            return existingInstance;
        }
    }
}
