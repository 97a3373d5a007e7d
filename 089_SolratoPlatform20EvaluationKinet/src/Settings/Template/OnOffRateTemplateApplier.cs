/*
 * Copies an on/off-rate template onto the live on/off-rate model. Chart settings, captions and
 * data labels are each passed to their shared applier, once for the kinetics chart and once for
 * the affinity chart. The colour-by column is assigned directly. There are no null checks here, so
 * a null template or model throws NullReferenceException on the first call.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.OnOffRateMap;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.Template
{
	internal static class OnOffRateTemplateApplier
	{
		public static void Apply (OnOffRateTemplateModel templateModel, OnOffRateModel evaluationModel, IEvaluationTemplateLogger logger)
		{
			ChartSettingsTemplateApplier.Apply (templateModel.KineticsChartSettings, evaluationModel.KineticChartSettingsModel, logger);
			ChartSettingsTemplateApplier.Apply (templateModel.AffinityChartSettings, evaluationModel.AffinityChartSettingsModel, logger);
			// The model receives the template's column object itself; it is not converted.
			evaluationModel.SelectedColorByChoice = templateModel.SelectedColorByChoice;
			ChartCaptionTemplateApplier.Apply (templateModel.KineticsChartCaption, evaluationModel.KineticChartCaptionModel, logger);
			ChartCaptionTemplateApplier.Apply (templateModel.AffinityChartCaption, evaluationModel.AffinityChartCaptionModel, logger);
			DataLabelsTemplateApplier.Apply (templateModel.KineticsDataLabels, evaluationModel.KineticsOnOffRateDataLabels, logger);
			DataLabelsTemplateApplier.Apply (templateModel.AffinityDataLabels, evaluationModel.AffinityOnOffRateDataLabels, logger);

		}
	}
}
