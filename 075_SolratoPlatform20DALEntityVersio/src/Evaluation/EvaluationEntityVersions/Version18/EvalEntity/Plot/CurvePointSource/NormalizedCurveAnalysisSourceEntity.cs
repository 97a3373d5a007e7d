using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot.CurvePointSource
{
    /// <summary>
    /// Version changed.
    /// </summary>
    public class NormalizedCurveAnalysisSourceEntity : CurveSourceEntity
    {
        /// <summary>
        /// Gets or sets current Curve Source.
        /// </summary>
        public CurveSourceEntity CurrentSource { get; set; }
    }
}
