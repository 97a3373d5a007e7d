using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot.CurveAnalysis
{
    /// <summary>
    /// This entity stores the columns of the 4PL result grid.
    /// </summary>
    /// <remarks>
    /// New added entity.
    /// </remarks>
    public class Ec50ResultColumnEntity : CurveSourceEntity
    {
        /// <summary>
        /// Gets or sets the type of the column.
        /// </summary>
        public Ec50ResultsColumnTypeDal Type { get; set; }
    }
}
