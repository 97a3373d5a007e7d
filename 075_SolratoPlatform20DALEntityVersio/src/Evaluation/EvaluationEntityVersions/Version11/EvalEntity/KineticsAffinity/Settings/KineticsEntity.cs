/*
 * Root settings object for one kinetics and affinity evaluation item, extending
 * EvaluationItemEntity. It gathers the GUI state, a default purpose, the list of series, curve
 * filtering and grouping, and four chart settings and caption pairs for samples, blanks, residuals
 * and affinity. It also holds thumbnail, marker and injection settings and the result table. A
 * further group adds a grouping mode, all-series affinity range flags, report-point adjustment,
 * sample chart ranges, on/off-rate chart settings and removed ranges. This class sets none of
 * these properties, so reference types start null and enums and ShowRejected start at their
 * defaults until assigned.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.RemoveRanges;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.ResultTable;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.Settings
{
    #region Using Directives

    using System.Collections.Generic;
    using Plot.ReportPointAdjustment;

    #endregion

    public class KineticsEntity : EvaluationItemEntity
    {
        #region Properties

        /// <summary>
        /// Only visibility flags for panels and overlays; what the charts show is kept in the
        /// settings and caption properties below.
        /// </summary>
        public KineticsGuiStateEntity GuiState { get;  set; }

        public KineticsAffinityPurposeDal DefaultPurpose { get; set; }

        /// <summary>
        /// Each SeriesEntity carries its own KineticsAffinityPurpose beside the item-level
        /// DefaultPurpose, along with its own fits and constant Rmax entries.
        /// </summary>
        public List<SeriesEntity> SeriesList { get; set; }

        public CurveFilterEntity CurveFilter { get; set; }

        public GroupingEntity Grouping { get; set; }

        /// <summary>
        /// Samples, blanks, residuals and affinity charts each get a ChartSettingsEntity and
        /// ChartCaptionEntity pair, the same two types OnOffRateEntity uses for its charts.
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
        /// Its ChosenColumns list may hold any of the concrete column classes named in the
        /// KnownType attributes on ResultTableEntity.
        /// </summary>
        public ResultTableEntity ResultTable { get; set; }

        public bool ShowRejected { get; set; }

        #region Analyte Titration & AUC

        public KineticGroupingModeDal GroupingMode { get; set; }

        /// <summary>
        /// These flags cover all series at once; each series keeps its own range in
        /// SeriesEntity.AffinityRange.
        /// </summary>
        public AffinityRangeAllSeriesSettingsEntity AffinityRangeSettingsEntity { get; set; }

        public ReportPointAdjustmentEntity ReportPointAdjustmentEntity { get; set; }

        public ChartRangesEntity SampleChartRanges { get; set; }

        /// <summary>
        /// Settings for a kinetics chart and an affinity chart with their data-label sources and a
        /// colour-by column choice.
        /// </summary>
        public OnOffRateEntity OnOffRateEntity { get; set; }

        public RemoveRangesCurveSetEntity RemoveRangesCurveSetEntity { get; set; }

        #endregion

        #endregion
    }
}
