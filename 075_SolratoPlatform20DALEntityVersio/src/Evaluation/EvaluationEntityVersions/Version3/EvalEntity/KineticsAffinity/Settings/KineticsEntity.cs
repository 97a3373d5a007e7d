/*
 * The saved state of a kinetics/affinity evaluation: its series, filters, grouping, chart settings
 * and captions, thumbnails, markers, injections, result table and on/off-rate view. KineticsEntity
 * gathers these parts as plain settable properties. Only OnOffRateEntity is marked as a data
 * contract. Its SelectedColorByChoice holds an abstract result column, so it repeats the known
 * column types. Nothing here sets defaults, so every reference property starts out null until it
 * is assigned.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.ReportPointAdjustment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.Settings
{

    /// <summary>
    /// The root of a kinetics/affinity evaluation. Each chart (samples, blanks, residuals,
    /// affinity) has its own pair of settings and caption.
    /// </summary>
    public class KineticsEntity : ItemEntityBase
    {
        public KineticsGuiStateEntity GuiState { get; set; }
        public KineticsAffinityPurposeDal DefaultPurpose { get; set; }
        /// <summary>
        /// One entry for each series. Each SeriesEntity carries its own group key, fits and
        /// acceptance state.
        /// </summary>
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
        /// <summary>
        /// The type is qualified through the sibling ResultTable namespace, because no using
        /// directive in this file imports it.
        /// </summary>
        public ResultTable.ResultTableEntity ResultTable { get; set; }
        public bool ShowRejected { get; set; }
        public KineticGroupingModeDal GroupingMode { get; set; }
        public AffinityRangeAllSeriesSettingsEntity AffinityRangeSettingsEntity { get; set; }
        public ReportPointAdjustmentEntity ReportPointAdjustmentEntity { get; set; }
	    public SampleChartRangesEntity SampleChartRanges { get; set; }
	    public OnOffRateEntity OnOffRateEntity { get; set; }
    }

    /// <summary>
    /// Flags for which panels and overlays of the kinetics view are shown.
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
    /// Adds a thumbnail type and log-axis settings for the affinity X axis to the common thumbnail
    /// settings.
    /// </summary>
    public class KineticsThumbnailSettingsEntity : ThumbnailSettingsEntity
    {
        public ThumbnailTypeDal ThumbnailType { get; set; }
        public EvaluationCommon.CurveGrouping.ThumbnailLogAxisSettingsEntity AffinityXLogAxisSettings { get; set; }
    }
    
	/// <summary>
	/// Can
	/// not be changed without incrementing the result version!
	/// </summary>
	[DataContract]
	[KnownType(typeof(ResultTable.ParameterDefinitionColumnEntity))]
	[KnownType(typeof(ResultTable.GeneralResultColumnEntity))]
	[KnownType(typeof(ResultTable.QualityResultColumnEntity))]
	[KnownType(typeof(ResultTable.InjectResultColumnEntity))]

    public class OnOffRateEntity
    {
		[DataMember]
		public ChartSettingsEntity KineticsChartSettings { get; set; }
	    [DataMember]
		public ChartCaptionEntity KineticsChartCaption { get; set; }
		[DataMember]
		public ChartSettingsEntity AffinityChartSettings { get; set; }
		[DataMember]
		public ChartCaptionEntity AffinityChartCaption { get; set; }
		/// <summary>
		/// Any of the four concrete column kinds can be stored here.
		/// </summary>
		[DataMember]
        public ResultTable.ResultColumnEntity SelectedColorByChoice { get; set; }
    }
}
