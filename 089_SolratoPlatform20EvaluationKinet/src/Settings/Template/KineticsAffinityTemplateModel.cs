/*
 * Root template model of a kinetics/affinity evaluation item. It bundles the default purpose,
 * grouping, filtering, thumbnail, chart, caption, result-table, machine-learning,
 * control-adjustment and on/off-rate settings together with the per-series settings. Every
 * property except SeriesList can be set freely and starts at its type's default. SeriesList is
 * created empty by the constructor and can be modified but not replaced.
 * KineticsAffinityMethodCreatorMapper.PrepareMethod prunes it in place. Each series entry carries
 * its own group id, so several entries can belong to the same group.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment.AdjustmentForControl.Template;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ResultTable.Template;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.GuiState.Template;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.Template
{
	public class KineticsAffinityTemplateModel : EvaluationItemBaseTemplateModel
	{
		public KineticsAffinityPurpose DefaultPurpose { get; set; }
		public KineticGroupingMode GroupingMode { get; set; }
		public bool ShowRejected { get; set; }
		public VisibleAcceptanceState VisibleAcceptanceState { get; set; }
		public KineticsGuiStateTemplateModel GuiState { get; set; }
		public VariableAndResponseInjectionsTemplateModel VariableAndResponseInjections { get; set; }
		public CurveFilterTemplateModel CurveFilter { get; set; }
		public GroupingTemplateModel Grouping { get; set; }
		public KineticsThumbnailSettingsTemplateModel ThumbnailSettings { get; set; }
		/// <summary>
		/// Five chart settings and five captions follow, one of each for the affinity, blanks,
		/// residuals, reference and samples charts.
		/// </summary>
		public ChartSettingsTemplateModel AffinityChartSettings { get; set; }
		public ChartSettingsTemplateModel BlanksChartSettings { get; set; }
		public ChartSettingsTemplateModel ResidualsChartSettings { get; set; }
		public ChartSettingsTemplateModel ReferenceChartSettings { get; set; }
		public ChartSettingsTemplateModel SamplesChartSettings { get; set; }
		public ChartCaptionTemplateModel SamplesChartCaption { get; set; }
		public ChartCaptionTemplateModel BlanksChartCaption { get; set; }
		public ChartCaptionTemplateModel ResidualsChartCaption { get; set; }
		public ChartCaptionTemplateModel ReferenceChartCaption { get; set; }
		public ChartCaptionTemplateModel AffinityChartCaption { get; set; }
		public ResultTableTemplateModel ResultTable { get; set; }
		public bool IsAffinityRangeVisible { get; set; }
		public bool IsSteadyStateAffinityLineShown { get; set; }
		public bool ExtrapolateAffinityCurves { get; set; }
		public bool ShowRmaxExpectedAndExtraCurves { get; set; }
		public MachineLearningSettingsTemplateModel MachineLearningSettings { get; set; }
		public AdjustmentForControlTemplateModel AdjustmentForControl { get; set; }
		/// <summary>
		/// Never null after construction. KineticsAffinityMethodCreatorMapper reads it to build
		/// group settings and filters it by group id.
		/// </summary>
		public List<SeriesTemplateModel> SeriesList { get; private set; }
		public OnOffRateTemplateModel OnOffRate { get; set; }

		public KineticsAffinityTemplateModel ()
		{
			// Created here so that callers can add series without a null check.
			SeriesList = new List<SeriesTemplateModel>();
		}
	}
}
