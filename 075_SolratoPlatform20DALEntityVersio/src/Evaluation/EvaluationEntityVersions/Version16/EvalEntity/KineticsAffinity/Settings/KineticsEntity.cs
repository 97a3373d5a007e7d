/*
 * Root of a stored kinetics/affinity evaluation, extending EvaluationItemEntity with everything
 * one such evaluation persists. It holds the list of series, each carrying its own curves, blank
 * subtraction, fits, affinity range and acceptance state. Next to these are evaluation-wide
 * settings for curve filtering, grouping, marker assignment, variable and response injections,
 * removed ranges and report point adjustment. Charts come as settings-and-caption pairs for
 * samples, blanks, residuals and affinity, while the on/off-rate charts are kept in
 * OnOffRateEntity. ResultTable holds the column and sort layout.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.RemoveRanges;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.ResultTable;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.ReportPointAdjustment;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.Settings
{
    public class KineticsEntity : EvaluationItemEntity
    {
        public KineticsGuiStateEntity GuiState { get; set; }
        /// <summary>
        /// Evaluation-level purpose; each SeriesEntity also stores its own KineticsAffinityPurpose
        /// value.
        /// </summary>
        public KineticsAffinityPurposeDal DefaultPurpose { get; set; }
        public List<SeriesEntity> SeriesList { get; set; }
        public CurveFilterEntity CurveFilter { get; set; }
        public GroupingEntity Grouping { get; set; }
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
        public bool ShowRejected { get; set; }
        /// <summary>
        /// Same enum type as FitSettingsEntity.GroupingMode, which each fit stores separately from
        /// this evaluation-level value.
        /// </summary>
        public KineticGroupingModeDal GroupingMode { get; set; }
        public AffinityRangeAllSeriesSettingsEntity AffinityRangeSettingsEntity { get; set; }
        public ReportPointAdjustmentEntity ReportPointAdjustmentEntity { get; set; }
        public ChartRangesEntity SampleChartRanges { get; set; }
        public OnOffRateEntity OnOffRateEntity { get; set; }
        public RemoveRangesCurveSetEntity RemoveRangesCurveSetEntity { get; set; }
    }
}
