/*
 * Combines the shared curve subtraction settings with the blank injection; CurveSubtractionEntity
 * sets its mode to NoSubtraction when constructed.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveSubtraction;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning.CurveSubtraction
{
    public class EpitopeBinningCurveSubtractionEntity
    {
        public CurveSubtractionEntity CurveSubtraction { get; set; }

        public BlankInjectionEntity BlankInjection { get; set; }
    }
}
