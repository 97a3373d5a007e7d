using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Concentration
{
    /// <summary>
    /// Entity for saving the metadata column for concentration.
    /// </summary>
    public class ConcentrationColumnSourceEntity : CurveSourceEntity
    {
        /// <summary>
        /// Gets or sets the importance.
        /// </summary>
        public ConcentrationColumnTypeDal ColumnType { get; set; }
    }
}
