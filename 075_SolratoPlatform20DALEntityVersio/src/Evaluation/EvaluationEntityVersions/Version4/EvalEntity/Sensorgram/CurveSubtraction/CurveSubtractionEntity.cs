/*
 * Curve subtraction settings: the mode, a selected flag, blank subtraction settings and cycle
 * subtraction settings.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Sensorgram.CurveSubtraction
{
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.BlankSubtraction;

    public class CurveSubtractionEntity
    {
        /// <summary>
        /// A new instance starts in NoSubtraction mode, and both nested settings objects stay null.
        /// </summary>
        public CurveSubtractionEntity()
        {
            this.CurveSubtractionMode = CurveSubtractionModeDal.NoSubtraction;
        }

        public CurveSubtractionModeDal CurveSubtractionMode { get; set; }

        public bool IsSelected { get; set; }

        /// <summary>
        /// This type comes from the Version4 EvaluationCommon.BlankSubtraction namespace. It is not
        /// the Version5 class of the same name.
        /// </summary>
        public BlankSubtractionSettingsEntity BlankSubtractionSettingsEntity { get; set; }

        public CycleSubtractionEntity CycleSubtractionEntity { get; set; }
    }
}
