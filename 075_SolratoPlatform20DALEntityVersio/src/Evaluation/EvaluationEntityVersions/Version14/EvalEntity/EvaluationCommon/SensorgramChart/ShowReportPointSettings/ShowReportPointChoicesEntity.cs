using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings
{
    /// <summary>
    /// The full set of report point display options, one entry per choice type.
    /// </summary>
    public class ShowReportPointChoicesEntity
    {
        /// <summary>
        /// Gets or sets the report point choice entities.
        /// </summary>
        /// <value>
        /// The report point choice entities.
        /// </value>       
        public List<ShowReportPointChoiceEntity> ReportPointChoiceEntities { get; set; }
    }
}
