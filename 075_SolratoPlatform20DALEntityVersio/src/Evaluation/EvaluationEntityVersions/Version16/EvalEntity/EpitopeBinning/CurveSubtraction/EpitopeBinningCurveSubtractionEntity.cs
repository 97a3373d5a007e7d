 /*
  * Combines the shared curve subtraction settings with the blank injection choice for epitope
  * binning; both parts are null until assigned.
  */
 namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EpitopeBinning.CurveSubtraction
{
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveSubtraction;

    public class EpitopeBinningCurveSubtractionEntity
    {
        public CurveSubtractionEntity CurveSubtraction { get; set; }
        public BlankInjectionEntity BlankInjection { get; set; }
    }
}
