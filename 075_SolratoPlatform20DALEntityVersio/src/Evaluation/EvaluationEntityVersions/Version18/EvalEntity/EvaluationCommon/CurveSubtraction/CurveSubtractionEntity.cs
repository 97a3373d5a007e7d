/*
 * Curve subtraction settings: a mode plus optional blank-subtraction and cycle-subtraction
 * details. The second class holds only the key of the cycle chosen for subtraction.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.BlankSubtraction;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.CurveSubtraction
{
    public class CurveSubtractionEntity
    {
        public CurveSubtractionEntity()
        {
            // Sets the mode to NoSubtraction by default; both detail objects stay null until
            // assigned.
            CurveSubtractionMode = CurveSubtractionModeDal.NoSubtraction;
        }

        public CurveSubtractionModeDal CurveSubtractionMode { get; set; }
        public BlankSubtractionSettingsEntity BlankSubtractionSettingsEntity { get; set; }
        public CycleSubtractionEntity CycleSubtractionEntity { get; set; }
    }

    public class CycleSubtractionEntity
    {
        public string SelectedSubtractionCycleKey { get; set; }
    }
}
