/*
 * A curve source that identifies a concentration table column by its column type.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Concentration
{
    /// <summary>
    /// CurveSourceEntityComparer treats two of these as the same source when ColumnType matches.
    /// </summary>
    public class ConcentrationColumnSourceEntity : CurveSourceEntity
    {
        /// <summary>
        /// Gets or sets the column type 
        /// </summary>
        public ConcentrationColumnTypeDal ColumnType { get; set; }
    }
}
