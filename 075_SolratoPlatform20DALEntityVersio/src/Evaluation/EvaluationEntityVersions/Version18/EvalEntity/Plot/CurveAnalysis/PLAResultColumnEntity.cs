using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot.CurveAnalysis
{
    /// <summary>
    /// Represents the <see cref="PlaResultColumnEntity"/> class.
    /// </summary>
    public class PlaResultColumnEntity : CurveSourceEntity
    {
        /// <summary>
        /// Gets or sets the type of the <see cref="PlaResultColumnEntity"/>.
        /// </summary>
        /// <value>The type.</value>
        public PlaResultsColumnTypeDal Type { get; set; }
    }
}
