/*
 * Holds curve subtraction settings: a mode plus blank-subtraction and cycle-subtraction
 * sub-settings.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Sensorgram.CurveSubtraction
{
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.BlankSubtraction;

    public class CurveSubtractionEntity
    {
        /// <summary>
        /// Setting the mode explicitly makes a new instance start at NoSubtraction, whichever
        /// member happens to be the enum's zero value.
        /// </summary>
        public CurveSubtractionEntity()
        {
            this.CurveSubtractionMode = CurveSubtractionModeDal.NoSubtraction;
        }

        public CurveSubtractionModeDal CurveSubtractionMode { get; set; }

        public bool IsSelected { get; set; }

        public BlankSubtractionSettingsEntity BlankSubtractionSettingsEntity { get; set; }

        public CycleSubtractionEntity CycleSubtractionEntity { get; set; }
    }
}
