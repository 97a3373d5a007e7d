using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot.CurveAnalysis
{
    /// <summary>
    /// Represents the <see cref="PlaSettingsColumnEntity"/> class.
    /// </summary>
    public class PlaSettingsColumnEntity : CurveSourceEntity
    {
        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The type.</value>
        public PlaSettingsColumnTypeDal Type { get; set; }
    }
}
