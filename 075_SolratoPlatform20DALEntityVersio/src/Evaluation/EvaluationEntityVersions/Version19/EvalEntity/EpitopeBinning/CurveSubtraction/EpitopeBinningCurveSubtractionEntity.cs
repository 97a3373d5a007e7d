/*
 * Combines the general curve subtraction settings with the epitope binning blank injection; both
 * parts are separate objects and start null.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveSubtraction;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EpitopeBinning.CurveSubtraction
{
    public class EpitopeBinningCurveSubtractionEntity
    {
        public CurveSubtractionEntity CurveSubtraction { get; set; }

        public BlankInjectionEntity BlankInjection { get; set; }
    }
}
