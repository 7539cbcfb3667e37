/*
 * Evaluates a canvas branch condition on each update. The base class first sets IsBranch from
 * keyboard input, and an optional BGM-finished check is then folded in with AND or OR logic,
 * chosen by SrcData.And.
 */
using Microsoft.Xna.Framework.Input;
using ACTKoolData;
using ACTKoolData.PlugIn;

namespace ACPlayer.Object
{
    class CanvasBranchConditionObject : BranchConditionObject<CanvasBranchConditionData>
    {
        protected override BranchConditionData BranchConditionData
        {
            get { return SrcData; }
        }

        public CanvasBranchConditionObject(CanvasBranchConditionData srcData)
            : base(srcData)
        {

        }
        public void Update (ACPlayerEngine acPlayerEngine, System.TimeSpan elapsedGameTime)
        {
            // The base Update sets IsBranch from keyboard-only input first. The early returns
            // below then keep an already true result when And is false, and an already false
            // result when And is true.
            Update(acPlayerEngine, ControllerType.KeyboardSingle, elapsedGameTime);

            // BGM再生終了判定
            if (!SrcData.And)
            {
                if (IsBranch)
                    return;
            }
            else
            {
                if (!IsBranch)
                    return;
            }
            // This value is provisional. For OR it is true and survives only when the BGM has
            // stopped. For AND it is false and is overturned only when the BGM has stopped.
            // Without CheckBGMEnd, IsBranch ends unchanged.
            IsBranch = !SrcData.And;

            if (SrcData.CheckBGMEnd)
            {
                if (!acPlayerEngine.IsPlayBGM)
                {
                    if (!SrcData.And)
                        return;
                }
                else
                {
                    if (SrcData.And)
                        return;
                }
            }
            IsBranch = SrcData.And;
        }
    }
}
