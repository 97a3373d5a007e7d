using System;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models.Template
{
	/// <summary>
	///     Class that allows to apply model settings from an export template.
	/// </summary>
	public static class EvaluationExportSensorgramTemplateApplier
	{
		/// <summary>
		/// Sensorgram templates carry only the shared item settings, with no extra fields.
		/// </summary>
		public static void Apply(EvaluationExportSensorgramTemplateModel templateModel, EvaluationExportSensorgramModel evaluationModel)
		{
			if (templateModel == null)
			{
				throw new ArgumentNullException("templateModel");
			}

			if (evaluationModel == null)
			{
				throw new ArgumentNullException("evaluationModel");
			}

			EvaluationExportEvaluationItemBaseTemplateApplier.Apply(templateModel, evaluationModel);
		}
	}
}
