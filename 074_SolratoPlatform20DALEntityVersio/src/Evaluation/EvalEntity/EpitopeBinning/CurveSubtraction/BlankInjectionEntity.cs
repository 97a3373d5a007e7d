/*
 * Wraps a single blank injection given by injection type, index and named sub-injection.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning.CurveSubtraction
{
    public class BlankInjectionEntity
    {
        public InjectionTypeAndIndexAndSubInjectionEntity BlankInjection { get; set; }
    }
}
