/*
 * Copies plot export settings from a template onto an evaluation plot model. The shared item
 * settings are applied through EvaluationExportEvaluationItemBaseTemplateApplier first, and then
 * IncludeAdjustments is copied, which is the plot's only own field.
 */
using System;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models.Template
{
	/// <summary>
	///     Class that allows to apply model settings from an export template.
	/// </summary>
	public static class EvaluationExportPlotTemplateApplier
	{
		public static void Apply(EvaluationExportPlotTemplateModel templateModel, EvaluationExportPlotModel evaluationModel)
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

			evaluationModel.IncludeAdjustments = templateModel.IncludeAdjustments;
		}
	}
}
