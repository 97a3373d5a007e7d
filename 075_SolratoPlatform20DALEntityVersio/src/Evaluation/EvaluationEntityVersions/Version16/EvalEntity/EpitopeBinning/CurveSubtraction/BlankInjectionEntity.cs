 /*
  * Wraps a single injection, given by type, index and sub-injection, which
  * EpitopeBinningCurveSubtractionEntity stores as BlankInjection.
  */
 namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EpitopeBinning.CurveSubtraction
{
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveInjection;

    public class BlankInjectionEntity
    {
        public InjectionTypeAndIndexAndSubInjectionEntity BlankInjection { get; set; }
    }
}
