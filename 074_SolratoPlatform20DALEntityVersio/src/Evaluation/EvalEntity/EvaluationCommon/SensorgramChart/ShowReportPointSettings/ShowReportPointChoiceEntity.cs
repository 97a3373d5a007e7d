using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings
{
    /// <summary>
    /// Show Report Point Choice Entity. Handles all the report point information
    /// </summary>
    public class ShowReportPointChoiceEntity
    {
        /// <summary>
        /// Gets or sets showReportPointChoiceType.
        /// </summary>
        public ShowReportPointChoiceType ShowReportPointChoiceType { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether isSelected
        /// </summary>
        public bool IsSelected { get; set; }
    }

    /// <summary>
    /// Show Report Point Choices Entity. Handles all the report point information
    /// </summary>
    public class ShowReportPointChoicesEntity
    {
        /// <summary>
        /// Gets or sets reportPointChoiceEntities.
        /// </summary>
        public List<ShowReportPointChoiceEntity> ReportPointChoiceEntities { get; set; }
    }
}
