/*
 * Shared curve subtraction settings: a subtraction mode plus blank subtraction and cycle
 * subtraction settings.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.BlankSubtraction;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveSubtraction
{
    public class CurveSubtractionEntity
    {
        /// <summary>
        /// Sets the mode explicitly to NoSubtraction; the blank and cycle settings objects are left
        /// null.
        /// </summary>
        public CurveSubtractionEntity()
        {
            this.CurveSubtractionMode = CurveSubtractionModeDal.NoSubtraction;
        }

        public CurveSubtractionModeDal CurveSubtractionMode { get; set; }

        public BlankSubtractionSettingsEntity BlankSubtractionSettingsEntity { get; set; }

        public CycleSubtractionEntity CycleSubtractionEntity { get; set; }
    }
}
