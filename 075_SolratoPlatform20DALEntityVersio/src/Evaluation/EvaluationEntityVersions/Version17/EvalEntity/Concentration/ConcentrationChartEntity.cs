using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Concentration
{
    /// <summary>
    /// Represent the entity of concentration chart.
    /// </summary>
    public class ConcentrationChartEntity
    {
        /// <summary>
        /// Gets or sets the chart settings.
        /// </summary>
        public ChartSettingsEntity Settings { get; set; }

        /// <summary>
        /// Gets or sets the caption of the chart.
        /// </summary>
        public ChartCaptionEntity Caption { get; set; }

        /// <summary>
        /// Gets or sets the selected metadata source.
        /// </summary>
        public CurveSourceEntity SelectedDataLabelSource { get; set; }
    }
}
