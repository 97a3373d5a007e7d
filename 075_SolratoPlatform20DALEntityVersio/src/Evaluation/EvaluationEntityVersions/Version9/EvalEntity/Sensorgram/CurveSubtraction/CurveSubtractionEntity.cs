/*
 * Curve subtraction settings for a sensorgram tab: a mode, a selection flag, blank subtraction
 * settings and a cycle subtraction choice.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.BlankSubtraction;

// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.Sensorgram.CurveSubtraction
{
    public class CurveSubtractionEntity
    {
        /// <summary>
        /// Sets the mode to NoSubtraction, so a new instance never starts at whatever the enum's
        /// zero value is. Both nested settings stay null.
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
