namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EpitopeBinning
{
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Table;

    /// <summary>
    ///     This class defines columns to which are used in Curves table.
    /// </summary>
    public class EpitopeBinningColumnSourceEntity : CurveSourceEntity
    {
        /// <summary>
        /// Picks which kind of epitope binning column this source describes. All other column data
        /// is inherited from CurveSourceEntity.
        /// </summary>
        public EpitopeBinningColumnTypeDal ColumnType { get; set; }
    }
}
