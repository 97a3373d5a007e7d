using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.BlankSubtraction;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveSubtraction
{
    /// <summary>
    /// Curve subtraction choice with the settings of each mode.
    /// </summary>
    public class CurveSubtractionEntity
    {
        public CurveSubtractionEntity()
        {
            // A new instance starts with no subtraction, so the settings entities below may stay
            // null.
            CurveSubtractionMode = CurveSubtractionModeDal.NoSubtraction;
        }


        /// <summary>
        /// Curve subtraction mode, e.g. no subtraction, subtract blanks
        /// </summary>
        public CurveSubtractionModeDal CurveSubtractionMode { get; set; }

        /// <summary>
        /// Blank subtraction settings entity
        /// </summary>
        public BlankSubtractionSettingsEntity BlankSubtractionSettingsEntity { get; set; }

        /// <summary>
        /// Cycle subtraction settings entity
        /// </summary>
        public CycleSubtractionEntity CycleSubtractionEntity { get; set; }
    }
}
