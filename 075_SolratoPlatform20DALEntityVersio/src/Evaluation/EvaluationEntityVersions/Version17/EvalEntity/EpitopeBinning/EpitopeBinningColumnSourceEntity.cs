using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EpitopeBinning
{
    /// <summary>
    /// Entity for storing metadata columns for the epitope binning page.
    /// </summary>
    public class EpitopeBinningColumnSourceEntity : CurveSourceEntity
    {
        /// <summary>
        /// Gets or sets the importance of the column data inside the bin chart.
        /// </summary>
        public EpitopeBinningColumnTypeDal ColumnType { get; set; }
    }
}
