using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.RemoveRanges;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.ResultTable;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot.ReportPointAdjustment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.MachineLearning;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.Settings
{
    /// <summary>
    /// Represents the <see cref="KineticsEntity"/> class.
    /// </summary>
    public class KineticsEntity : EvaluationItemEntity
    {
        /// <summary>
        /// Gets or sets the GUI state.
        /// </summary>
        /// <value>The GUI state.</value>
        public KineticsGuiStateEntity GuiState { get; set; }

        /// <summary>
        /// Gets or sets the default purpose.
        /// </summary>
        /// <value>The default purpose.</value>
        public KineticsAffinityPurposeDal DefaultPurpose { get; set; }

        /// <summary>
        /// Gets or sets the series list.
        /// </summary>
        /// <value>The series list.</value>
        public List<SeriesEntity> SeriesList { get; set; }

        /// <summary>
        /// Gets or sets the curve filter.
        /// </summary>
        /// <value>The curve filter.</value>
        public CurveFilterEntity CurveFilter { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="GroupingEntity"/>.
        /// </summary>
        /// <value>The group.</value>
        public GroupingEntity Grouping { get; set; }

        /// <summary>
        /// Gets or sets the samples chart settings.
        /// </summary>
        /// <value>The samples chart settings.</value>
        public ChartSettingsEntity SamplesChartSettings { get; set; }

        /// <summary>
        /// Gets or sets the samples chart caption.
        /// </summary>
        /// <value>The samples chart caption.</value>
        public ChartCaptionEntity SamplesChartCaption { get; set; }

        /// <summary>
        /// Gets or sets the blanks chart settings.
        /// </summary>
        /// <value>The blanks chart settings.</value>
        public ChartSettingsEntity BlanksChartSettings { get; set; }

        /// <summary>
        /// Gets or sets the blanks chart caption.
        /// </summary>
        /// <value>The blanks chart caption.</value>
        public ChartCaptionEntity BlanksChartCaption { get; set; }

        /// <summary>
        /// Gets or sets the residuals chart settings.
        /// </summary>
        /// <value>The residuals chart settings.</value>
        public ChartSettingsEntity ResidualsChartSettings { get; set; }

        /// <summary>
        /// Gets or sets the residuals chart caption.
        /// </summary>
        /// <value>The residuals chart caption.</value>
        public ChartCaptionEntity ResidualsChartCaption { get; set; }

        /// <summary>
        /// Gets or sets the reference chart settings.
        /// </summary>
        /// <value>The reference chart settings.</value>
        public ChartSettingsEntity ReferenceChartSettings { get; set; }

        /// <summary>
        /// Gets or sets the reference chart caption.
        /// </summary>
        /// <value>The reference chart caption.</value>
        public ChartCaptionEntity ReferenceChartCaption { get; set; }

        /// <summary>
        /// Gets or sets the affinity chart settings.
        /// </summary>
        /// <value>The affinity chart settings.</value>
        public ChartSettingsEntity AffinityChartSettings { get; set; }

        /// <summary>
        /// Gets or sets the affinity chart caption.
        /// </summary>
        /// <value>The affinity chart caption.</value>
        public ChartCaptionEntity AffinityChartCaption { get; set; }

        /// <summary>
        /// Gets or sets the thumbnail settings.
        /// </summary>
        /// <value>The thumbnail settings.</value>
        public KineticsThumbnailSettingsEntity ThumbnailSettings { get; set; }

        /// <summary>
        /// Gets or sets the marker assignments.
        /// </summary>
        /// <value>The marker assignments.</value>
        public MarkerAssignmentsEntity MarkerAssignments { get; set; }

        /// <summary>
        /// Gets or sets the variable and response injections.
        /// </summary>
        /// <value>The variable and response injections.</value>
        public VariableAndResponseInjectionsEntity VariableAndResponseInjections { get; set; }

        /// <summary>
        /// Gets or sets the selected columns.
        /// </summary>
        /// <value>The selected columns.</value>
        public ResultTableEntity ResultTable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether rejected curves should be shown in plot or hidden.
        /// </summary>
        /// <value><c>true</c> if rejected curves are shown in plot; otherwise, <c>false</c>.</value>
        public bool ShowRejected { get; set; }

        /// <summary>
        /// Gets or sets the visible acceptance state.
        /// </summary>
        /// <value>The visible acceptance state.</value>
        public VisibleAcceptanceStateDal VisibleAcceptanceState { get; set; }

        /// <summary>
        /// Gets or sets the kinetics grouping mode.
        /// </summary>
        /// <value>The kinetics grouping mode.</value>
        public KineticGroupingModeDal GroupingMode { get; set; }

        /// <summary>
        /// Gets or sets the all series setting for the affinity range chart page settings and the affinity plot on the kinetics/affinity plot page.
        /// </summary>
        /// <value>The affinity range all series settings entity.</value>
        public AffinityRangeAllSeriesSettingsEntity AffinityRangeSettingsEntity { get; set; }

        /// <summary>
        /// Gets or sets the report point adjustment entity.
        /// </summary>
        /// <value>The report point adjustment entity.</value>
        public ReportPointAdjustmentEntity ReportPointAdjustmentEntity { get; set; }

        /// <summary>
        /// Gets or sets the sample chart ranges.
        /// </summary>
        /// <value>The sample chart ranges.</value>
        public ChartRangesEntity SampleChartRanges { get; set; }

        /// <summary>
        /// Gets or sets the on off rate entity.
        /// </summary>
        /// <value>The on off rate entity.</value>
        public OnOffRateEntity OnOffRateEntity { get; set; }

        /// <summary>
        /// Gets or sets the remove ranges curve set entity.
        /// </summary>
        /// <value>The remove ranges curve set entity.</value>
        public RemoveRangesCurveSetEntity RemoveRangesCurveSetEntity { get; set; }
        
        /// <summary>
        /// Gets or sets the machine learning settings of the <see cref="KineticsEntity"/>.
        /// </summary>
        /// <value>The machine learning settings entity.</value>
        public MachineLearningSettingsEntity MachineLearningSettingsEntity { get; set; }
    }
}
