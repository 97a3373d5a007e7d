/*
 * Holds a template's solvent correction settings: whether correction is performed, plus the
 * captions for the solvent correction chart and the sensorgram chart.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.Template;

namespace Solrato.Platform20.Evaluation.SolventCorrectionEditor.Models.Template
{
	public class SolventCorrectionTemplateModel
	{
		public bool SolventCorrectionPerformed { get; set; }

		public ChartCaptionTemplateModel SolventCorrectionChartCaption { get; set; }

		public ChartCaptionTemplateModel SensorgramChartCaption { get; set; }
	}
}
