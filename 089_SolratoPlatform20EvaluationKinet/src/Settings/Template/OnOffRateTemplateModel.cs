/*
 * Template values for the on/off-rate view. For both the kinetics and the affinity chart it holds
 * the chart settings, caption and data labels, plus the result-table column used for colouring.
 * OnOffRateTemplateMapper converts it and OnOffRateTemplateApplier applies it.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.Template;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ResultTable;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.Template
{
	public class OnOffRateTemplateModel
	{
		public ChartSettingsTemplateModel KineticsChartSettings { get; set; }
		public ChartCaptionTemplateModel KineticsChartCaption { get; set; }
		public DataLabelsTemplateModel KineticsDataLabels { get; set; }
		public ChartSettingsTemplateModel AffinityChartSettings { get; set; }
		public ChartCaptionTemplateModel AffinityChartCaption { get; set; }
		public DataLabelsTemplateModel AffinityDataLabels { get; set; }
		public IResultTableColumn SelectedColorByChoice { get; set; }
	}
}
