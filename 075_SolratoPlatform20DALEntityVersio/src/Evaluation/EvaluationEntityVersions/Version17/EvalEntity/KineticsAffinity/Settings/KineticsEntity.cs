/*
 * Gathers the saved state of one kinetics and affinity evaluation item on top of
 * EvaluationItemEntity. It covers the series list, curve filter and grouping, and a settings and
 * caption pair for each of the sample, blank, residual and affinity charts. It also holds
 * thumbnails, markers, injections, the result table, ranges and on/off rate views. There is no
 * constructor, so every list and reference starts null until assigned. DefaultPurpose sits at item
 * level while each series keeps its own purpose and fit choices.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.RemoveRanges;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.ResultTable;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.ReportPointAdjustment;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.Settings
{
    public class KineticsEntity : EvaluationItemEntity
    {
        #region Properties
        public KineticsGuiStateEntity GuiState { get; set; }
        /// <summary>
        /// Each SeriesEntity also stores its own KineticsAffinityPurpose, so this item-level value
        /// and a series value can differ.
        /// </summary>
        public KineticsAffinityPurposeDal DefaultPurpose { get; set; }
        public List<SeriesEntity> SeriesList { get; set; }
        public CurveFilterEntity CurveFilter { get; set; }
        public GroupingEntity Grouping { get; set; }
        /// <summary>
        /// Each chart keeps a separate settings and caption pair; OnOffRateEntity holds its own
        /// kinetics and affinity pairs apart from AffinityChartSettings here.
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
        /// <summary>
        /// ResultTable and OnOffRateEntity hold ResultColumnEntity subclasses, so they rely on the
        /// known-type lists those classes declare.
        /// </summary>
        public ResultTableEntity ResultTable { get; set; }
        public bool ShowRejected { get; set; }
        public KineticGroupingModeDal GroupingMode { get; set; }
        /// <summary>
        /// These switches apply to all series, while each SeriesEntity keeps its own AffinityRange.
        /// </summary>
        public AffinityRangeAllSeriesSettingsEntity AffinityRangeSettingsEntity { get; set; }
        public ReportPointAdjustmentEntity ReportPointAdjustmentEntity { get; set; }
        public ChartRangesEntity SampleChartRanges { get; set; }
        public OnOffRateEntity OnOffRateEntity { get; set; }
        public RemoveRangesCurveSetEntity RemoveRangesCurveSetEntity { get; set; }

        #endregion
    }
}
