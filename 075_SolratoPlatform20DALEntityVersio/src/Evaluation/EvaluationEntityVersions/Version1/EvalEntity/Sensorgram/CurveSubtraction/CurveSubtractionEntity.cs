/*
 * Stores how curves are subtracted: a mode, a selection flag, blank subtraction settings and cycle
 * subtraction settings.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.BlankSubtraction;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.Sensorgram.CurveSubtraction
{
    public class CurveSubtractionEntity
    {
        /// <summary>
        /// The mode starts as NoSubtraction, so a new instance subtracts nothing until a mode is
        /// set. The blank and cycle settings stay null.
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
