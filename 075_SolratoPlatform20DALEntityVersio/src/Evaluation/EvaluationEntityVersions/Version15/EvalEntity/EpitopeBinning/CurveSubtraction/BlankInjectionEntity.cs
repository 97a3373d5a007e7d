/*
 * Holds the one injection reference, by type, index and sub-injection, that epitope binning curve
 * subtraction uses as its blank; no constructor fills it, so it starts null.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EpitopeBinning.CurveSubtraction
{
    public class BlankInjectionEntity
    {
        public InjectionTypeAndIndexAndSubInjectionEntity BlankInjection { get; set; }
    }
}
