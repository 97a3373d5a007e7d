using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EpitopeBinning
{
    /// <summary>
    /// Defines a epitope binning heat map specific column entity.
    /// </summary>
    public class EpitopeBinningHeatMapColumnSourceEntity : CurveSourceEntity
    {
        /// <summary>
        /// Gets or sets the column type inside the heat map
        /// </summary>
        public EpitopeBinningHeatMapMetadataTypeDal ColumnType { get; set; }
    }
}
