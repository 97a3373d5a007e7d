/*
 * Stores how curves are subtracted: a mode plus blank-subtraction and cycle-subtraction settings.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.BlankSubtraction;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.Sensorgram.CurveSubtraction
{
    public class CurveSubtractionEntity
    {
        public CurveSubtractionEntity()
        {
            // Sets the mode explicitly, so a new entity starts with no subtraction whatever the
            // enum's zero value is; the two settings objects stay null.
            CurveSubtractionMode = CurveSubtractionModeDal.NoSubtraction;
        }

        public CurveSubtractionModeDal CurveSubtractionMode { get; set; }

        public bool IsSelected { get; set; }

        public BlankSubtractionSettingsEntity BlankSubtractionSettingsEntity { get; set; }

        public CycleSubtractionEntity CycleSubtractionEntity { get; set; }
    }
}
