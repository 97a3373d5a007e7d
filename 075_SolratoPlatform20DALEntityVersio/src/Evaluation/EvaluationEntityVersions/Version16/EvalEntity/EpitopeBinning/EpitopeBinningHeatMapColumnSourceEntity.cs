namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EpitopeBinning
{
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Table;

    /// <summary>
    ///     This class defines columns to which are used in Curves table.
    /// </summary>
    public class EpitopeBinningHeatMapColumnSourceEntity : CurveSourceEntity
    {
        /// <summary>
        /// Same shape as the column source, but the column type comes from the heat map metadata
        /// enumeration rather than the general column enumeration.
        /// </summary>
        public EpitopeBinningHeatMapMetadataTypeDal ColumnType { get; set; }
    }
}
