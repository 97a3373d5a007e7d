/*
 * Chooses a curve subtraction mode and holds optional settings for blank and cycle subtraction.
 * The constructor sets the mode to NoSubtraction, and both settings objects stay null until
 * assigned.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.BlankSubtraction;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveSubtraction {
    public class CurveSubtractionEntity {
        public CurveSubtractionEntity() {
            CurveSubtractionMode = CurveSubtractionModeDal.NoSubtraction;
        }

        public CurveSubtractionModeDal CurveSubtractionMode { get; set; }
        public BlankSubtractionSettingsEntity BlankSubtractionSettingsEntity { get; set; }
        public CycleSubtractionEntity CycleSubtractionEntity { get; set; }
    }
}
