/*
 * Copies kinetics/affinity export settings from a template onto an evaluation export model. After
 * the null checks, EvaluationExportEvaluationItemBaseTemplateApplier applies the shared item
 * settings. The on/off rate map flag, the purpose and the rejected-series flag are then assigned
 * directly, with no enum conversion. Only evaluationModel is changed.
 */
using System;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models.Template
{
	/// <summary>
	///     Class that allows to apply model settings from an export template.
	/// </summary>
	public static class EvaluationExportKineticsAffinityTemplateApplier
	{
		public static void Apply(EvaluationExportKineticsAffinityTemplateModel templateModel, EvaluationExportKineticsAffinityModel evaluationModel)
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

			evaluationModel.IncludeOnOffRateMap = templateModel.IncludeOnOffRateMap;
			evaluationModel.Purpose = templateModel.Purpose;
			evaluationModel.IncludeRejectedSeries = templateModel.IncludeRejectedSeries;
		}
	}
}
