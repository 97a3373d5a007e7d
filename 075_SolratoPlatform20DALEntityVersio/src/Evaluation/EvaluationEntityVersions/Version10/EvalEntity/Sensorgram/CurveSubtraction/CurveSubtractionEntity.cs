/*
 * Holds a sensorgram's curve subtraction settings: a subtraction mode, a selection flag, and the
 * blank and cycle subtraction settings.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.BlankSubtraction;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.Sensorgram.CurveSubtraction
{
    public class CurveSubtractionEntity
    {
        /// <summary>
        /// Sets the mode explicitly so that a new entity starts with NoSubtraction, whichever enum
        /// value happens to be zero.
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
