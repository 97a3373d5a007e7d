using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.RemoveRanges;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart
{
    /// <summary>
    /// Sensorgram Chart Entity. Handles all the sensorgram chart information
    /// </summary>
    public class SensorgramChartEntity
    {
        /// <summary>
        /// Gets or sets sensorgramChartSettingsEntity.
        /// </summary>
        public SensorgramChartSettingsEntity SensorgramChartSettingsEntity { get; set; }
        /// <summary>
        /// Gets or sets alignmentsEntity.
        /// </summary>
        public AlignmentsEntity AlignmentsEntity { get; set; }
    }

    /// <summary>
    /// Sensorgram Chart Settings Entity. Handles all the sensorgram chart settings information
    /// </summary>
    public class SensorgramChartSettingsEntity
    {
        /// <summary>
        /// Gets or sets chartSettingsEntity.
        /// </summary>
        public ChartSettingsEntity ChartSettingsEntity { get; set; }
        /// <summary>
        /// Gets or sets showReportPointChoicesEntity.
        /// </summary>
        public ShowReportPointChoicesEntity ShowReportPointChoicesEntity { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether isInjectionsShown
        /// </summary>
        public bool IsInjectionsShown { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether showBoundaryLines
        /// </summary>
        public bool ShowBoundaryLines { get; set; }

        /// <summary>
        /// Gets or sets chartCaptionEntity.
        /// </summary>
        public ChartCaptionEntity ChartCaptionEntity { get; set; }
        /// <summary>
        /// Gets or sets chartRangesEntity.
        /// </summary>
        public ChartRangesEntity ChartRangesEntity { get; set; }
    }
}
