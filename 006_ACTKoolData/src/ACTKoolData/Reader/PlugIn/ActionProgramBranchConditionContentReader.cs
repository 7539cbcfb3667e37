/*
 * Reads an action program branch condition: the base reader fills the shared condition fields into
 * a fresh object, then this reader adds the branch target name and a run of flags. Several flags
 * gate extra data, since a value follows in the stream only when its flag is true; when a flag is
 * false the dependent property keeps its default. The writer must produce exactly this conditional
 * layout, because one missing or extra value shifts every later read.
 */
using Microsoft.Xna.Framework.Content;
using ACTKoolData.PlugIn;

namespace ACTKoolData.Reader.PlugIn
{
    /// <summary>
    /// アクションプログラム分岐条件用コンテンツ管理クラス
    /// </summary>
    public class ActionProgramBranchConditionContentReader : BranchConditionContentReader<ActionProgramBranchConditionData>
    {
        /// <summary>
        /// アクションプログラム分岐条件コンテンツを読み込む
        /// </summary>
        /// <param name="input">リーダー</param>
        /// <param name="existingInstance">前インスタンス</param>
        protected override ActionProgramBranchConditionData Read(ContentReader input, ActionProgramBranchConditionData existingInstance)
        {
            // existingInstance is not reused; a new object is handed to the base reader so its
            // fields land on the type returned here.
            ActionProgramBranchConditionData actionProgramBranchCondition = base.Read(input, new ActionProgramBranchConditionData());

            // アクションプログラム分岐用の情報
            actionProgramBranchCondition.BranchActionProgramName = input.ReadString();
            actionProgramBranchCondition.NoInput = input.ReadBoolean();
            actionProgramBranchCondition.HitWall = input.ReadBoolean();
            actionProgramBranchCondition.PeakJump = input.ReadBoolean();
            actionProgramBranchCondition.Floor = input.ReadBoolean();
            actionProgramBranchCondition.Hole = input.ReadBoolean();
            actionProgramBranchCondition.ExistWall = input.ReadBoolean();
            actionProgramBranchCondition.NextHole = input.ReadBoolean();
            actionProgramBranchCondition.HitObject = input.ReadBoolean();
            actionProgramBranchCondition.Step = input.ReadBoolean();
            actionProgramBranchCondition.Damage = input.ReadBoolean();
            actionProgramBranchCondition.ZeroHP = input.ReadBoolean();
            actionProgramBranchCondition.OutOfCamera = input.ReadBoolean();
            actionProgramBranchCondition.LockOn = input.ReadBoolean();
            actionProgramBranchCondition.CheckPlayer = input.ReadBoolean();
            // Example: when CheckPlayer is false, the next value read is already FaceToFacePlayer,
            // with no DirType in between.
            if (actionProgramBranchCondition.CheckPlayer)
            {
                actionProgramBranchCondition.PlayerDir = input.ReadObject<DirType>();   
            }
            actionProgramBranchCondition.FaceToFacePlayer = input.ReadBoolean();
            actionProgramBranchCondition.HitPlayer = input.ReadBoolean();
            actionProgramBranchCondition.NearPlayer = input.ReadBoolean();
            if (actionProgramBranchCondition.NearPlayer)
            {
                actionProgramBranchCondition.PlayerSearchCount = input.ReadByte();
            }
            actionProgramBranchCondition.CheckPlayerFaceDir = input.ReadBoolean();
            if (actionProgramBranchCondition.CheckPlayerFaceDir)
            {
                // Two values follow this flag: the except flag first, then the direction.
                actionProgramBranchCondition.CheckPlayerFaceDirExcept = input.ReadBoolean();
                actionProgramBranchCondition.PlayerFaceDir = input.ReadObject<DirType>();
            }
            actionProgramBranchCondition.UsePercent = input.ReadBoolean();
            if (actionProgramBranchCondition.UsePercent)
            {
                // Percent is a float read only when UsePercent is set; otherwise it keeps its
                // default.
                actionProgramBranchCondition.Percent = input.ReadSingle();
            }
            actionProgramBranchCondition.EndAnime = input.ReadBoolean();

            return actionProgramBranchCondition;
        }
    }
}
