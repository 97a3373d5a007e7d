/*
 * Wraps a SensorgramChartSettingsEntity and exposes its flags as write-through properties. It also
 * holds four child models: chart settings, report point choices, chart caption and chart ranges.
 * Create builds the first two from the entity's own sub-entities and takes the caption and ranges
 * models ready-made from the caller. CreateDefaultEntity assembles a default entity from the
 * default of each child model, so all four sub-entities are filled.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.ShowReportPointSettings;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models
{
    public class SensorgramChartSettingsModel
    {
        private readonly SensorgramChartSettingsEntity _entity;

        /// <summary>
        /// The entity must be non-null because its sub-entities are read directly. Its
        /// ChartCaptionEntity and ChartRangesEntity are not read here; the passed-in models are
        /// used instead.
        /// </summary>
        public static SensorgramChartSettingsModel Create(SensorgramChartSettingsEntity entity, ChartCaptionModel chartCaptionModel, SensorgramChartRangesModel sensorgramChartRangesModel)
        {
            ChartSettingsModel chartSettingsModel = new ChartSettingsModel(entity.ChartSettingsEntity);
            ShowReportPointChoicesModel showReportPointChoicesModel = new ShowReportPointChoicesModel(entity.ShowReportPointChoicesEntity);
            return new SensorgramChartSettingsModel(entity, chartSettingsModel, showReportPointChoicesModel, chartCaptionModel, sensorgramChartRangesModel);
        }

        public SensorgramChartSettingsModel(SensorgramChartSettingsEntity entity, ChartSettingsModel chartSettingsModel, ShowReportPointChoicesModel showReportPointChoicesModel, ChartCaptionModel chartCaptionModel, SensorgramChartRangesModel sensorgramChartRangesModel)
        {
            _entity = entity;
            ChartSettingsModel = chartSettingsModel;
            ShowReportPointChoicesModel = showReportPointChoicesModel;
            SensorgramChartRangesModel = sensorgramChartRangesModel;
            ChartCaptionModel = chartCaptionModel;
        }

        public static SensorgramChartSettingsEntity CreateDefaultEntity() => new SensorgramChartSettingsEntity
        {
            ChartSettingsEntity = ChartSettings.ChartSettingsModel.CreateDefaultEntity(),
            ShowReportPointChoicesEntity = ShowReportPointSettings.ShowReportPointChoicesModel.CreateDefaultEntity(),
            ChartCaptionEntity = ChartSettings.ChartCaptionModel.CreateDefaultEntity(false),
            ChartRangesEntity = Models.SensorgramChartRangesModel.CreateDefaultEntity()
        };

        /// <summary>
        /// Setters write to the wrapped entity immediately. The settings template applier sets
        /// IsInjectionsShown through this property.
        /// </summary>
        public bool IsInjectionsShown
        {
            get { return _entity.IsInjectionsShown; }
            set { _entity.IsInjectionsShown = value; }
        }

        public bool ShowBoundaryLines
        {
            get { return _entity.ShowBoundaryLines; }
            set { _entity.ShowBoundaryLines = value; }
        }

        /// <summary>
        /// Returns the same value as the ShowBoundaryLines property.
        /// </summary>
        public bool BoundaryLinesShown()
        {
            return ShowBoundaryLines;
        }

        public ChartSettingsModel ChartSettingsModel { get; }

        public ShowReportPointChoicesModel ShowReportPointChoicesModel { get; }

        public ChartCaptionModel ChartCaptionModel { get; }

        public SensorgramChartRangesModel SensorgramChartRangesModel { get; }
    }
}
