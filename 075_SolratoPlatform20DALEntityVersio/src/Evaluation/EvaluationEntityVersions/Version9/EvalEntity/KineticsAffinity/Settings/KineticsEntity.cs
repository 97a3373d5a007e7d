using System; 
using System.Collections.Generic; 
using System.Xml.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.Plot.ReportPointAdjustment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.RemoveRanges;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.KineticsAffinity.ResultTable;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.KineticsAffinity.Settings
{
    /// <summary>
    /// Version 9 kinetics/affinity evaluation item. It carries no DataContract of its own, so its
    /// members are handled by the serializer's default rules for plain public types and not by the
    /// DataMember list on the base. ItemEntityBase lists it as a known type, so it can be read back
    /// from a Children list.
    /// </summary>
    public class KineticsEntity : EvaluationItemEntity
    {
        /// <summary>
        /// The constructor leaves every reference property null, SeriesList included. A reader of
        /// an older file must check for null before it walks any member.
        /// </summary>
        public KineticsEntity()
        {
        }
        
        /// <summary>
        /// Get or set how the GUI is configured
        /// </summary>
        public KineticsGuiStateEntity GuiState { get; set; }

        /// <summary>
        /// Get or set the default purpose for analysis.
        /// </summary>
        public KineticsAffinityPurposeDal DefaultPurpose { get; set; }

        /// <summary>
        /// Each entry is one fitted series. Entries are told apart by GroupKey, and the entity does
        /// not enforce unique keys.
        /// </summary>
        public List<SeriesEntity> SeriesList { get; set; }

        /// <summary>
        /// Gets or sets the curve filter.
        /// </summary>
        public CurveFilterEntity CurveFilter { get; set; }

        /// <summary>
        /// Gets or sets the grouping.
        /// </summary>
        public GroupingEntity Grouping { get; set; }

        /// <summary>
        /// Gets or sets the samples chart settings.
        /// </summary>
        public ChartSettingsEntity SamplesChartSettings { get; set; }
        /// <summary>
        /// Get or set the samples chart title, and other settings and fonts like subtitle, footnote, axis titles etc.
        /// </summary>
        public ChartCaptionEntity SamplesChartCaption { get; set; }

        /// <summary>
        /// Gets or sets the blanks chart settings.
        /// </summary>
        public ChartSettingsEntity BlanksChartSettings { get; set; }
        /// <summary>
        /// Get or set the blanks chart title, and other settings and fonts like subtitle, footnote, axis titles etc.
        /// </summary>
        public ChartCaptionEntity BlanksChartCaption { get; set; }

        /// <summary>
        /// Gets or sets the residuals chart settings.
        /// </summary>
        public ChartSettingsEntity ResidualsChartSettings { get; set; }
        /// <summary>
        /// Get or set the residuals chart title, and other settings and fonts like subtitle, footnote, axis titles etc.
        /// </summary>
        public ChartCaptionEntity ResidualsChartCaption { get; set; }

        /// <summary>
        /// Gets or sets the affinity chart settings.
        /// </summary>
        public ChartSettingsEntity AffinityChartSettings { get; set; }
        /// <summary>
        /// Get or set the affinity chart title, and other settings and fonts like subtitle, footnote, axis titles etc.
        /// </summary>
        public ChartCaptionEntity AffinityChartCaption { get; set; }

        /// <summary>
        /// Gets or sets the thumbnail settings.
        /// </summary>
        public KineticsThumbnailSettingsEntity ThumbnailSettings { get; set; }

        /// <summary>
        /// Gets or sets the parameter-to-fit marker assignments.
        /// </summary>
        public MarkerAssignmentsEntity MarkerAssignments { get; set; }
        
        /// <summary>
        /// Get or set the user defined data related to the injections that make up the series.
        /// </summary>
        public VariableAndResponseInjectionsEntity VariableAndResponseInjections { get; set; }

        /// <summary>
        /// Get or set the result table.
        /// </summary>
        public ResultTableEntity ResultTable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to show rejected data.
        /// </summary>
        public bool ShowRejected { get; set; }

        /// <summary>
        /// Gets or sets the way curves are grouped, i.e. by title of concentration.
        /// </summary>
        public KineticGroupingModeDal GroupingMode { get; set; }

        /// <summary>
        /// Gets or sets the affinity range.
        /// </summary>
        public AffinityRangeAllSeriesSettingsEntity AffinityRangeSettingsEntity { get; set; }

        /// <summary>
        /// Gets or sets the report point adjustment.
        /// </summary>
        public ReportPointAdjustmentEntity ReportPointAdjustmentEntity { get; set; }

        /// <summary>
        /// Gets or sets the sample chart ranges.
        /// </summary>
        public ChartRangesEntity SampleChartRanges { get; set; }

        /// <summary>
        /// Get or set the visualization settings for the on/off rate chart.
        /// </summary>
        public OnOffRateEntity OnOffRateEntity { get; set; }

        /// <summary>
        /// Gets or sets the remove range curve set.
        /// </summary>
        public RemoveRangesCurveSetEntity RemoveRangesCurveSetEntity { get; set; }
        
    }
}
