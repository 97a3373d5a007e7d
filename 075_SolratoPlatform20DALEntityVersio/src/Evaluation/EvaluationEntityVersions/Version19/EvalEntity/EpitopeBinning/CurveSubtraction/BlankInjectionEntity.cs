/*
 * Wraps the single injection reference used as the blank in epitope binning curve subtraction; a
 * new instance leaves it null.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EpitopeBinning.CurveSubtraction
{
    public class BlankInjectionEntity
    {
        public InjectionTypeAndIndexAndSubInjectionEntity BlankInjection { get; set; }
    }
}
