/*
 * Gathers the stored settings of a kinetics evaluation item: GUI visibility, default purpose,
 * series, curve filter and grouping, chart settings with captions, thumbnails, markers,
 * injections, the result table, and several adjustment and range settings. It extends
 * EvaluationItemEntity, which supplies any shared item members. The type has no constructor and no
 * serialization attributes, so every reference member starts null and the code that fills it must
 * create each list and object.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.RemoveRanges;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.ResultTable;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.ReportPointAdjustment;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.Settings
{

    public class KineticsEntity : EvaluationItemEntity
    {
        public KineticsGuiStateEntity GuiState { get; set; }
        public KineticsAffinityPurposeDal DefaultPurpose { get; set; }
        /// <summary>
        /// SeriesList is null until assigned; nothing here creates it.
        /// </summary>
        public List<SeriesEntity> SeriesList { get; set; }
        public CurveFilterEntity CurveFilter { get; set; }
        public GroupingEntity Grouping { get; set; }
        /// <summary>
        /// Samples, blanks, residuals and affinity each get a ChartSettingsEntity paired with a
        /// ChartCaptionEntity; these are separate properties and nothing here keeps them in step.
        /// </summary>
        public ChartSettingsEntity SamplesChartSettings { get; set; }
        public ChartCaptionEntity SamplesChartCaption { get; set; }
        public ChartSettingsEntity BlanksChartSettings { get; set; }
        public ChartCaptionEntity BlanksChartCaption { get; set; }
        public ChartSettingsEntity ResidualsChartSettings { get; set; }
        public ChartCaptionEntity ResidualsChartCaption { get; set; }
        public ChartSettingsEntity AffinityChartSettings { get; set; }
        public ChartCaptionEntity AffinityChartCaption { get; set; }
        public KineticsThumbnailSettingsEntity ThumbnailSettings { get; set; }
        public MarkerAssignmentsEntity MarkerAssignments { get; set; }
        public VariableAndResponseInjectionsEntity VariableAndResponseInjections { get; set; }
        public ResultTableEntity ResultTable { get; set; }
        /// <summary>
        /// ShowRejected and GroupingMode are value types, so when unset they hold false and the
        /// enum's zero value.
        /// </summary>
        public bool ShowRejected { get; set; }
        public KineticGroupingModeDal GroupingMode { get; set; }
        /// <summary>
        /// This property holds the all-series affinity range flags despite its Entity suffix.
        /// </summary>
        public AffinityRangeAllSeriesSettingsEntity AffinityRangeSettingsEntity { get; set; }
        /// <summary>
        /// The same adjustment type the plot item uses, bundling blank subtraction, molecular
        /// weight, capture and control adjustments.
        /// </summary>
        public ReportPointAdjustmentEntity ReportPointAdjustmentEntity { get; set; }
        public ChartRangesEntity SampleChartRanges { get; set; }
        public OnOffRateEntity OnOffRateEntity { get; set; }
        public RemoveRangesCurveSetEntity RemoveRangesCurveSetEntity { get; set; }
    }
}
