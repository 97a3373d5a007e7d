/*
 * Wraps one injection reference, given by type, index and sub-injection, that names the blank
 * injection for epitope binning curve subtraction.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EpitopeBinning.CurveSubtraction
{
    public class BlankInjectionEntity
    {
        public InjectionTypeAndIndexAndSubInjectionEntity BlankInjection { get; set; }
    }
}
