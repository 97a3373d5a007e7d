using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.RemoveRanges;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.ResultTable;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.ReportPointAdjustment;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Settings
{
    /// <summary>
    /// Serialization partner of the <see cref="KineticsEntity"/> class.
    /// Needs to be manually maintained when the <see cref="KineticsEntity"/> class changes.
    /// Use for serializing / deserializing the kinetics evaluation settings. 
    /// </summary>	
    public class KineticsEntity : EvaluationItemEntity
    {
        /// <summary>
        /// Gets or sets the GUI state, see <see cref="KineticsGuiStateEntity"/>.
        /// </summary>
        public KineticsGuiStateEntity GuiState { get; set; }

        /// <summary>
        /// Gets or sets the default purpose for new series, see <see cref="KineticsAffinityPurposeDal"/>.
        /// </summary>
        public KineticsAffinityPurposeDal DefaultPurpose { get; set; }

        /// <summary>
        /// Gets or sets the list of series, see <see cref="SeriesEntity"/>.
        /// </summary>
        public List<SeriesEntity> SeriesList { get; set; }

        /// <summary>
        /// Gets or sets the curve filter, see <see cref="CurveFilterEntity"/>.
        /// </summary>
        public CurveFilterEntity CurveFilter { get; set; }

        /// <summary>
        /// Gets or sets the sample curve grouping, see <see cref="GroupingEntity"/>.
        /// </summary>
        public GroupingEntity Grouping { get; set; }

        /// <summary>
        /// Gets or sets the sample chart settings, see <see cref="ChartSettingsEntity"/>.
        /// </summary>
        public ChartSettingsEntity SamplesChartSettings { get; set; }

        /// <summary>
        /// Gets or sets the sample chart caption, see <see cref="ChartCaptionEntity"/>.
        /// </summary>
        public ChartCaptionEntity SamplesChartCaption { get; set; }

        /// <summary>
        /// Gets or sets the blank chart settings, see <see cref="ChartSettingsEntity"/>.
        /// </summary>
        public ChartSettingsEntity BlanksChartSettings { get; set; }

        /// <summary>
        /// Gets or sets the blank chart caption, see <see cref="ChartCaptionEntity"/>.
        /// </summary>
        public ChartCaptionEntity BlanksChartCaption { get; set; }

        /// <summary>
        /// Gets or sets the residuals chart settings, see <see cref="ChartSettingsEntity"/>.
        /// </summary>
        public ChartSettingsEntity ResidualsChartSettings { get; set; }

        /// <summary>
        /// Gets or sets the residuals chart caption, see <see cref="ChartCaptionEntity"/>.
        /// </summary>
        public ChartCaptionEntity ResidualsChartCaption { get; set; }

        /// <summary>
        /// Gets or sets the affinity chart settings, see <see cref="ChartSettingsEntity"/>.
        /// </summary>
        public ChartSettingsEntity AffinityChartSettings { get; set; }

        /// <summary>
        /// Gets or sets the affinity chart caption, see <see cref="ChartCaptionEntity"/>.
        /// </summary>
        public ChartCaptionEntity AffinityChartCaption { get; set; }

        /// <summary>
        /// Gets or sets the thumbnail settings, see <see cref="KineticsThumbnailSettingsEntity"/>.
        /// </summary>
        public KineticsThumbnailSettingsEntity ThumbnailSettings { get; set; }

        /// <summary>
        /// Gets or sets the marker assignments, see <see cref="MarkerAssignmentsEntity"/>.
        /// </summary>
        public MarkerAssignmentsEntity MarkerAssignments { get; set; }

        /// <summary>
        /// Gets or sets the variable and response injections, see <see cref="VariableAndResponseInjectionsEntity"/>.
        /// </summary>
        public VariableAndResponseInjectionsEntity VariableAndResponseInjections { get; set; }

        /// <summary> 
        /// Gets or sets the result table, see <see cref="ResultTableEntity"/>.
        /// </summary>
        public ResultTableEntity ResultTable { get; set; }

        /// <summary>
        /// Gets or sets the Show Rejected parameter.
        /// </summary>
        public bool ShowRejected { get; set; }

        /// <summary>
        /// Gets or sets the chosen KineticGroupingMode.
        /// </summary>
        public KineticGroupingModeDal GroupingMode { get; set; }

        /// <summary>
        /// Gets or sets the AffinityRange Settings for all Series.
        /// </summary>
        public AffinityRangeAllSeriesSettingsEntity AffinityRangeSettingsEntity { get; set; }

        /// <summary>
        /// Gets or sets the ReportPointAdjustment information.
        /// </summary>
        public ReportPointAdjustmentEntity ReportPointAdjustmentEntity { get; set; }

        /// <summary>
        /// Gets or sets the Sample chart ranges.
        /// </summary>
        public ChartRangesEntity SampleChartRanges { get; set; }

        /// <summary>
        /// Gets or sets the charts visible when 'Both' is chosen in the In/Outflow property..
        /// </summary>
        public OnOffRateEntity OnOffRateEntity { get; set; }

        /// <summary>
        /// Gets or sets the TimeRange entry for kinetics evaluation.
        /// </summary>
        public RemoveRangesCurveSetEntity RemoveRangesCurveSetEntity { get; set; }
    }
}
