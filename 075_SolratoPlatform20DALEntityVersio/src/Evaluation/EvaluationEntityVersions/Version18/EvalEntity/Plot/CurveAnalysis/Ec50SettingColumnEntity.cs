using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot.CurveAnalysis
{
    /// <summary>
    /// This entity stores the columns of the PLA settings grid.
    /// </summary>
    /// <remarks>
    /// New added entity.
    /// </remarks>
    public class Ec50SettingColumnEntity : CurveSourceEntity
    {
        /// <summary>
        /// Gets or sets the type of the column.
        /// </summary>
        public Ec50SettingsColumnTypeDal Type { get; set; }
    }
}
