using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EpitopeBinning.CurveSubtraction
{
    /// <summary>
    /// Represents a blank injection entity.
    /// </summary>
    public class BlankInjectionEntity
    {
        /// <summary>
        /// Gets or sets the selected blank injection index.
        /// </summary>
        public InjectionTypeAndIndexAndSubInjectionEntity BlankInjection { get; set; }
    }
}
