using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveSubtraction;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EpitopeBinning.CurveSubtraction
{
    /// <summary>
    /// Represents entity of Epitope binnin curve subtraction.
    /// </summary>
    public class EpitopeBinningCurveSubtractionEntity
    {
        /// <summary>
        /// Gets or sets the curve subtraction metod and referance sample type.
        /// </summary>
        public CurveSubtractionEntity CurveSubtraction { get; set; }

        /// <summary>
        /// Gets blank injection entity.
        /// </summary>
        public BlankInjectionEntity BlankInjection { get; set; }
    }
}
