/*
 * Holds how curves in a chart tab are subtracted: a mode plus blank-subtraction and
 * cycle-subtraction settings.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.BlankSubtraction;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Sensorgram.CurveSubtraction
{
    public class CurveSubtractionEntity
    {
        /// <summary>
        /// Sets the mode explicitly to NoSubtraction rather than relying on the enum's default
        /// value; the child settings stay null.
        /// </summary>
        public CurveSubtractionEntity()
        {
            CurveSubtractionMode = CurveSubtractionModeDal.NoSubtraction;
        }

        public CurveSubtractionModeDal CurveSubtractionMode { get; set; }
        public bool IsSelected { get; set; }
        public BlankSubtractionSettingsEntity BlankSubtractionSettingsEntity { get; set; }
        public CycleSubtractionEntity CycleSubtractionEntity { get; set; }
    }
}
