/*
 * Holds the stored state of a kinetics evaluation item: panel visibility flags, a series list with
 * the fits of each series, curve filter and grouping, settings and captions for the sample, blank,
 * residual and affinity charts, thumbnail settings, marker assignments, a result table and further
 * range, rate and report point settings. KineticsEntity derives from EvaluationItemEntity, so it
 * is also a node of the item tree and is one of the known types declared on ItemEntityBase. The
 * two helper classes carry only visibility flags and thumbnail options, and none of the three
 * types has logic.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.KineticsAffinity.Settings
{
    using System.Collections.Generic;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.ChartSettings;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.CurveFilter;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.CurveGrouping;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.CurveInjection;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.MarkerAssignment;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.RemoveRanges;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.KineticsAffinity.ResultTable;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.Plot.ReportPointAdjustment;

    /// <summary>
    /// Its own members carry no DataMember attributes, unlike the members of EvaluationItemEntity
    /// and ItemEntityBase.
    /// </summary>
    public class KineticsEntity : EvaluationItemEntity
    {
        public KineticsGuiStateEntity GuiState { get; set; }
        /// <summary>
        /// DefaultPurpose uses the same enum as each series' KineticsAffinityPurpose, which every
        /// SeriesEntity holds separately.
        /// </summary>
        public KineticsAffinityPurposeDal DefaultPurpose { get; set; }
        /// <summary>
        /// Each SeriesEntity bundles the sample curves, blank subtraction, fits, selected models
        /// and acceptance state for one group key.
        /// </summary>
        public List<SeriesEntity> SeriesList { get; set; }

        public CurveFilterEntity CurveFilter { get; set; }
        public GroupingEntity Grouping { get; set; }

        /// <summary>
        /// The sample, blank, residual and affinity charts each take one ChartSettingsEntity and
        /// one ChartCaptionEntity; OnOffRateEntity holds two more such pairs for its own charts.
        /// </summary>
        public ChartSettingsEntity SamplesChartSettings { get; set; }
        public ChartCaptionEntity SamplesChartCaption { get; set; }

        public ChartSettingsEntity BlanksChartSettings { get; set; }
        public ChartCaptionEntity BlanksChartCaption { get; set; }

        public ChartSettingsEntity ResidualsChartSettings { get; set; }
        public ChartCaptionEntity ResidualsChartCaption { get; set; }

        public ChartSettingsEntity AffinityChartSettings { get; set; }
        public ChartCaptionEntity AffinityChartCaption { get; set; }

        /// <summary>
        /// Uses the kinetics subclass of ThumbnailSettingsEntity defined below, which adds a
        /// thumbnail type, log axis settings for the affinity X axis and a line-display flag.
        /// </summary>
        public KineticsThumbnailSettingsEntity ThumbnailSettings { get; set; }

        public MarkerAssignmentsEntity MarkerAssignments { get; set; }

        public VariableAndResponseInjectionsEntity VariableAndResponseInjections { get; set; }

        /// <summary>
        /// The table's columns and sort entries are serialized through the known column types
        /// listed on ResultTableEntity.
        /// </summary>
        public ResultTableEntity ResultTable { get; set; }

        public bool ShowRejected { get; set; }

        /// <summary>
        /// Uses the same enum as FitSettingsEntity.GroupingMode, but the two are independent
        /// properties and each has to be set on its own.
        /// </summary>
        public KineticGroupingModeDal GroupingMode { get; set; }

        /// <summary>
        /// Holds affinity range settings for all series, while each SeriesEntity also carries its
        /// own AffinityRange value.
        /// </summary>
        public AffinityRangeAllSeriesSettingsEntity AffinityRangeSettingsEntity { get; set; }

        public ReportPointAdjustmentEntity ReportPointAdjustmentEntity { get; set; }

        public ChartRangesEntity SampleChartRanges { get; set; }

        /// <summary>
        /// Holds settings, captions and data labels for a kinetics chart and an affinity chart,
        /// plus the column chosen for coloring.
        /// </summary>
        public OnOffRateEntity OnOffRateEntity { get; set; }

        public RemoveRangesCurveSetEntity RemoveRangesCurveSetEntity { get; set; }
    }

    /// <summary>
    /// Stores which parts of the kinetics view are shown, one flag per panel or overlay; a new
    /// instance has every flag false.
    /// </summary>
    public class KineticsGuiStateEntity
    {
        public bool IsThumbnailsVisible { get; set; }
        public bool IsChartsVisible { get; set; }
        public bool IsTableVisible { get; set; }
        public bool IsSettingsVisible { get; set; }
        public bool IsExcludedDataShown { get; set; }
        public bool IsResultTableVisible { get; set; }
        public bool IsOnOffRateMapVisible { get; set; }
        public bool IsKdMapVisible { get; set; }
        public bool IsCurveMarkersShown { get; set; }
    }

    /// <summary>
    /// Extends the shared thumbnail settings with kinetics-only options.
    /// </summary>
    public class KineticsThumbnailSettingsEntity : ThumbnailSettingsEntity
    {
        public ThumbnailTypeDal ThumbnailType { get; set; }
        public ThumbnailLogAxisSettingsEntity AffinityXLogAxisSettings { get; set; }
        public bool IsSteadyStateAffinityLineShown { get; set; }
    }
}
