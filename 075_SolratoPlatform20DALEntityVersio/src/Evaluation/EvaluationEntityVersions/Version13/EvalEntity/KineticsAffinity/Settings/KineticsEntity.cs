/*
 * Holds the saved state of a kinetics and affinity evaluation item: GUI visibility, default
 * purpose, the series, curve filtering and grouping, and chart settings and captions. It also
 * holds thumbnails, marker assignments, injections, the result table, grouping mode, affinity
 * range, report point adjustment, chart ranges, remove-range settings and on/off rate settings.
 * Because it extends the common evaluation item, it also carries the child tree, the identity and
 * the pending-edit flags.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.Settings
{
    public class KineticsEntity : EvaluationCommon.EvaluationItemEntity
    {
        public KineticsGuiStateEntity GuiState { get; set; }
        public KineticsAffinityPurposeDal DefaultPurpose { get; set; }
        /// <summary>
        /// Each series keeps its own curves, fits, selected models and acceptance state.
        /// </summary>
        public List<SeriesEntity> SeriesList { get; set; }
        public EvaluationCommon.CurveFilter.CurveFilterEntity CurveFilter { get; set; }
        public EvaluationCommon.CurveGrouping.GroupingEntity Grouping { get; set; }
        /// <summary>
        /// Chart settings and captions come in pairs, one pair for each of the samples, blanks,
        /// residuals and affinity charts.
        /// </summary>
        public EvaluationCommon.ChartSettings.ChartSettingsEntity SamplesChartSettings { get; set; }
        public EvaluationCommon.ChartSettings.ChartCaptionEntity SamplesChartCaption { get; set; }
        public EvaluationCommon.ChartSettings.ChartSettingsEntity BlanksChartSettings { get; set; }
        public EvaluationCommon.ChartSettings.ChartCaptionEntity BlanksChartCaption { get; set; }
        public EvaluationCommon.ChartSettings.ChartSettingsEntity ResidualsChartSettings { get; set; }
        public EvaluationCommon.ChartSettings.ChartCaptionEntity ResidualsChartCaption { get; set; }
        public EvaluationCommon.ChartSettings.ChartSettingsEntity AffinityChartSettings { get; set; }
        public EvaluationCommon.ChartSettings.ChartCaptionEntity AffinityChartCaption { get; set; }
        public KineticsThumbnailSettingsEntity ThumbnailSettings { get; set; }
        public EvaluationCommon.MarkerAssignment.MarkerAssignmentsEntity MarkerAssignments { get; set; }
        public EvaluationCommon.CurveInjection.VariableAndResponseInjectionsEntity VariableAndResponseInjections { get; set; }
        public ResultTable.ResultTableEntity ResultTable { get; set; }
        public bool ShowRejected { get; set; }
        /// <summary>
        /// This grouping mode is a separate field from the GroupingMode held by each
        /// FitSettingsEntity.
        /// </summary>
        public KineticGroupingModeDal GroupingMode { get; set; }
        public AffinityRangeAllSeriesSettingsEntity AffinityRangeSettingsEntity { get; set; }
        public Plot.ReportPointAdjustment.ReportPointAdjustmentEntity ReportPointAdjustmentEntity { get; set; }
        public EvaluationCommon.RemoveRanges.ChartRangesEntity SampleChartRanges { get; set; }
        public OnOffRateEntity OnOffRateEntity { get; set; }
        public EvaluationCommon.RemoveRanges.RemoveRangesCurveSetEntity RemoveRangesCurveSetEntity { get; set; }
    }
}
