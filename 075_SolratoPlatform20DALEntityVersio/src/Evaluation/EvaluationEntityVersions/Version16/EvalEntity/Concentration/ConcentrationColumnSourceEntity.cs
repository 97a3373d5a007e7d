namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Concentration
{
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Table;

    /// <summary>
    ///     This class defines columns to which are used in Curves table.
    /// </summary>
    public class ConcentrationColumnSourceEntity : CurveSourceEntity
    {
        /// <summary>
        /// Picks which kind of concentration column this source describes.
        /// </summary>
        public ConcentrationColumnTypeDal ColumnType { get; set; }
    }
}
