/*
 * Holds the saved state of a kinetics and affinity evaluation item and extends
 * EvaluationItemEntity. It gathers the active and removed series, curve filtering and grouping,
 * five chart panes with their captions, thumbnail options, marker and injection assignments, the
 * result table, report point adjustment, sample chart ranges, on/off rate view, remove ranges and
 * machine learning settings. Per-series detail lives in each SeriesEntity, while flags that apply
 * across all series sit here in AffinityRangeSettingsEntity.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.MachineLearning;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.RemoveRanges;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.ResultTable;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.ReportPointAdjustment;

using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Settings
{
    public class KineticsEntity : EvaluationItemEntity
    {
        public KineticsGuiStateEntity GuiState { get; set; }
        public KineticsAffinityPurposeDal DefaultPurpose { get; set; }
        public List<SeriesEntity> SeriesList { get; set; }
        /// <summary>
        /// Removed series are kept in a list of their own with the same SeriesEntity shape as the
        /// active ones.
        /// </summary>
        public List<SeriesEntity> RemovedSeriesList { get; set; }
        public CurveFilterEntity CurveFilter { get; set; }
        public GroupingEntity Grouping { get; set; }
        /// <summary>
        /// Each chart pane stores a ChartSettingsEntity paired with a ChartCaptionEntity; the
        /// samples, blanks, residuals, reference and affinity charts all follow this pattern.
        /// </summary>
        public ChartSettingsEntity SamplesChartSettings { get; set; }
        public ChartCaptionEntity SamplesChartCaption { get; set; }
        public ChartSettingsEntity BlanksChartSettings { get; set; }
        public ChartCaptionEntity BlanksChartCaption { get; set; }
        public ChartSettingsEntity ResidualsChartSettings { get; set; }
        public ChartCaptionEntity ResidualsChartCaption { get; set; }
        public ChartSettingsEntity ReferenceChartSettings { get; set; }
        public ChartCaptionEntity ReferenceChartCaption { get; set; }
        public ChartSettingsEntity AffinityChartSettings { get; set; }
        public ChartCaptionEntity AffinityChartCaption { get; set; }
        public KineticsThumbnailSettingsEntity ThumbnailSettings { get; set; }
        /// <summary>
        /// ShowRejected and VisibleAcceptanceState are separate values, and nothing in this class
        /// keeps them consistent with each other.
        /// </summary>
        public bool ShowRejected { get; set; }
        public VisibleAcceptanceStateDal VisibleAcceptanceState { get; set; }
        public MarkerAssignmentsEntity MarkerAssignments { get; set; }
        public VariableAndResponseInjectionsEntity VariableAndResponseInjections { get; set; }
        public ResultTableEntity ResultTable { get; set; }
        /// <summary>
        /// GroupingMode is stored apart from the Grouping entity above.
        /// </summary>
        public KineticGroupingModeDal GroupingMode { get; set; }
        public AffinityRangeAllSeriesSettingsEntity AffinityRangeSettingsEntity { get; set; }
        public ReportPointAdjustmentEntity ReportPointAdjustmentEntity { get; set; }
        public ChartRangesEntity SampleChartRanges { get; set; }
        /// <summary>
        /// OnOffRateEntity carries its own kinetics and affinity chart settings, distinct from
        /// AffinityChartSettings above.
        /// </summary>
        public OnOffRateEntity OnOffRateEntity { get; set; }
        public RemoveRangesCurveSetEntity RemoveRangesCurveSetEntity { get; set; }
        /// <summary>
        /// This is the same common settings type that BlsMachineLearningEntity uses.
        /// </summary>
        public MachineLearningSettingsEntity MachineLearningSettingsEntity { get; set; }
    }
}
