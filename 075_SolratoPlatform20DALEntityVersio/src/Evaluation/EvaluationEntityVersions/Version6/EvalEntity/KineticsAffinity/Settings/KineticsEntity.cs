using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.KineticsAffinity.ResultTable;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.Plot.ReportPointAdjustment;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.KineticsAffinity.Settings
{
    /// <summary>
    /// Model for Kinetics/Affinity Analysis
    /// </summary>
    public class KineticsEntity : EvaluationItemEntity
    {
        /// <summary>
        /// Info on which gui elements are visible or not
        /// </summary>
        public KineticsGuiStateEntity GuiState { get; set; }

        /// <summary>
        /// Gets or sets the default affinity KineticsAffinityPurposeDal.
        /// </summary>
        ///
        /// <value>
        /// The default purpose.
        /// </value>
        public KineticsAffinityPurposeDal DefaultPurpose { get; set; }

        /// <summary>
        /// Series built from the curves by grouping, under GroupingMode.
        /// </summary>
        public List<SeriesEntity> SeriesList { get; set; }

        /// <summary>
        /// Exclusion of a number of cycles for selected curves
        /// </summary>
        public CurveFilterEntity CurveFilter { get; set; }

        /// <summary>
        /// Different ways to group curves to Series
        /// </summary>
        public GroupingEntity Grouping { get; set; }

        /// <summary>
        /// The Chart settings for Sensorgrams
        /// </summary>
        public ChartSettingsEntity SamplesChartSettings { get; set; }

        /// <summary>
        /// The captions are paired with the chart settings above them: samples, blanks, residuals
        /// and affinity.
        /// </summary>
        public ChartCaptionEntity SamplesChartCaption { get; set; }

        /// <summary>
        /// The Chart settings for Blanks
        /// </summary>
        public ChartSettingsEntity BlanksChartSettings { get; set; }

        public ChartCaptionEntity BlanksChartCaption { get; set; }

        /// <summary>
        /// The Chart settings for Residuals
        /// </summary>
        public ChartSettingsEntity ResidualsChartSettings { get; set; }

        public ChartCaptionEntity ResidualsChartCaption { get; set; }

        /// <summary>
        /// The Chart settings for Affinity
        /// </summary>
        public ChartSettingsEntity AffinityChartSettings { get; set; }

        public ChartCaptionEntity AffinityChartCaption { get; set; }

        /// <summary>
        /// Thumbnail settings
        /// </summary>
        public KineticsThumbnailSettingsEntity ThumbnailSettings { get; set; }

        /// <summary>
        /// Per Cycle Marker assignments
        /// </summary>
        public MarkerAssignmentsEntity MarkerAssignments { get; set; }

        /// <summary>
        /// Per Cycle Variable and Response injections
        /// </summary>
        public VariableAndResponseInjectionsEntity VariableAndResponseInjections { get; set; }

        /// <summary>
        /// Per Cycle Table columns
        /// </summary>
        public ResultTableEntity ResultTable { get; set; }

        /// <summary>
        /// Show rejected data
        /// </summary>
        public bool ShowRejected { get; set; }

        /// <summary>
        /// Mode
        /// </summary>
        public KineticGroupingModeDal GroupingMode { get; set; }

        /// <summary>
        /// Settings applied for andd accepted for all series
        /// </summary>
        public AffinityRangeAllSeriesSettingsEntity AffinityRangeSettingsEntity { get; set; }

        /// <summary>
        /// ReportPoint adjustments (Bulk blank subtraction, MW adjustment, Capture Adjustment,  Adjustment for controls)
        /// </summary>
        public ReportPointAdjustmentEntity ReportPointAdjustmentEntity { get; set; }

        /// <summary>
        /// Settings applied for and accepted for all series
        /// </summary>
        public SampleChartRangesEntity SampleChartRanges { get; set; }


        /// <summary>
        /// Sensorgram Ranges for OnOffRate and Stability
        /// </summary>
        public OnOffRateEntity OnOffRateEntity { get; set; }
    }
}
