/*
 * Holds the full saved state of a kinetics/affinity evaluation: its series, curve filtering and
 * grouping, the settings and caption for each chart, thumbnails, markers, injections, the result
 * table and several feature settings. Data is reached through references: SeriesList carries
 * per-series fits and ranges, ResultTable carries ResultColumnEntity subclasses, and
 * OnOffRateEntity and DataLabelsEntity each carry their own known-type lists for serialization. No
 * constructor is defined, so every reference member starts as null, and the caller must create the
 * lists and nested objects.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Dashboard;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.MachineLearning;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.RemoveRanges;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.ReportPointAdjustment;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Settings
{
    /// <summary>
    /// Extends EvaluationItemEntity, so the members shared by all evaluation items come from that
    /// base.
    /// </summary>
    public class KineticsEntity : EvaluationItemEntity
    {
        public KineticsGuiStateEntity GuiState { get; set; }
        public KineticsAffinityPurposeDal DefaultPurpose { get; set; }
        /// <summary>
        /// One entry per series; each SeriesEntity keeps its own group key, purpose, fits and
        /// acceptance state.
        /// </summary>
        public List<SeriesEntity> SeriesList { get; set; }
        public CurveFilterEntity CurveFilter { get; set; }
        public GroupingEntity Grouping { get; set; }
        /// <summary>
        /// Five charts (samples, blanks, residuals, reference, affinity) each get a pair made of a
        /// ChartSettingsEntity and a ChartCaptionEntity.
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
        public MarkerAssignmentsEntity MarkerAssignments { get; set; }
        public VariableAndResponseInjectionsEntity VariableAndResponseInjections { get; set; }
        public ResultTableEntity ResultTable { get; set; }
        /// <summary>
        /// ShowRejected and VisibleAcceptanceState are separate members, and nothing in this class
        /// keeps them consistent.
        /// </summary>
        public bool ShowRejected { get; set; }
        public VisibleAcceptanceStateDal VisibleAcceptanceState { get; set; }
        public KineticGroupingModeDal GroupingMode { get; set; }
        /// <summary>
        /// Applies to all series. Its flags share names with ones on ThumbnailSettings, but the two
        /// objects are stored independently.
        /// </summary>
        public AffinityRangeAllSeriesSettingsEntity AffinityRangeSettingsEntity { get; set; }
        public ReportPointAdjustmentEntity ReportPointAdjustmentEntity { get; set; }
        public ChartRangesEntity SampleChartRanges { get; set; }
        public OnOffRateEntity OnOffRateEntity { get; set; }
        public RemoveRangesCurveSetEntity RemoveRangesCurveSetEntity { get; set; }
        public MachineLearningSettingsEntity MachineLearningSettingsEntity { get; set; }
    }
}
