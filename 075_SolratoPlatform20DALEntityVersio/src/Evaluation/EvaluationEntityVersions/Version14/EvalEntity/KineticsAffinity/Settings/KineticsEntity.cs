/*
 * Holds the stored state of one kinetics/affinity evaluation item. It covers GUI panel state, the
 * series with their curves and fits, curve filtering and grouping, settings and captions for four
 * charts, and thumbnails. It also holds marker assignments, variable and response injections, the
 * result table, affinity range, report point adjustment, sample chart ranges, on/off rate and
 * removed range settings.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.RemoveRanges;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.ResultTable;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.ReportPointAdjustment;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.Settings {
	/// <summary>
	/// Derives from EvaluationItemEntity, so it also carries the base item's name, Id, children and
	/// pending-edit flags; ItemEntityBase lists it as a known type for serialization.
	/// </summary>
	public class KineticsEntity : EvaluationItemEntity {
		public KineticsGuiStateEntity GuiState { get; set; }
		public KineticsAffinityPurposeDal DefaultPurpose { get; set; }
		/// <summary>
		/// Each SeriesEntity holds one group's sample curves, blank subtraction settings, fits and
		/// acceptance state.
		/// </summary>
		public List<SeriesEntity> SeriesList { get; set; }
		public CurveFilterEntity CurveFilter { get; set; }
		public GroupingEntity Grouping { get; set; }
		/// <summary>
		/// The Samples, Blanks, Residuals and Affinity charts each have a settings and caption pair
		/// below.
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
		public ResultTableEntity ResultTable { get; set; }
		public bool ShowRejected { get; set; }
		/// <summary>
		/// Uses the same enum type as FitSettingsEntity.GroupingMode, held here for the whole item.
		/// </summary>
		public KineticGroupingModeDal GroupingMode { get; set; }
		public AffinityRangeAllSeriesSettingsEntity AffinityRangeSettingsEntity { get; set; }
		public ReportPointAdjustmentEntity ReportPointAdjustmentEntity { get; set; }
		public ChartRangesEntity SampleChartRanges { get; set; }
		/// <summary>
		/// Holds separate chart settings, captions and data labels for the on/off rate views, plus
		/// a color-by column.
		/// </summary>
		public OnOffRateEntity OnOffRateEntity { get; set; }
		public RemoveRangesCurveSetEntity RemoveRangesCurveSetEntity { get; set; }
	}
}
