/*
 * Pairs the shared curve-subtraction settings with the blank injection choice to form the
 * curve-subtraction part of an epitope binning evaluation; both references start null until
 * assigned.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveSubtraction;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EpitopeBinning.CurveSubtraction
{
    public class EpitopeBinningCurveSubtractionEntity
    {
        public CurveSubtractionEntity CurveSubtraction { get; set; }

        public BlankInjectionEntity BlankInjection { get; set; }
    }
}
