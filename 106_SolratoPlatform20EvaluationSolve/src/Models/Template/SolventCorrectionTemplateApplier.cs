/*
 * Applies a saved template to an evaluation model. Both chart captions are always copied; the
 * performed flag is then set to true only when the template asks for correction and the model has
 * corrections. It returns false, and logs SolventCorrectionNotAvailable, only when correction is
 * requested but unavailable.
 */
using System;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.SolventCorrectionEditor.Models.Template
{
	public static class SolventCorrectionTemplateApplier
	{
		public static bool Apply(SolventCorrectionTemplateModel templateModel, SolventCorrectionModel evaluationModel, IEvaluationTemplateLogger logger)
		{
			if (templateModel == null)
				throw new ArgumentNullException(nameof(templateModel));

			if (evaluationModel == null)
				throw new ArgumentNullException(nameof(evaluationModel));

			if (logger == null)
				throw new ArgumentNullException(nameof(logger));

			// Captions are applied before the flag checks, so they take effect even when Apply
			// returns false.
			ChartCaptionTemplateApplier.Apply(templateModel.SolventCorrectionChartCaption, evaluationModel.SolventCorrectionChartCaptionModel, logger);
			ChartCaptionTemplateApplier.Apply(templateModel.SensorgramChartCaption, evaluationModel.SensorgramChartCaptionModel, logger);

			// A template that does not perform correction clears the flag and still counts as a
			// success.
			if (!templateModel.SolventCorrectionPerformed)
			{
				evaluationModel.SolventCorrectionPerformed = false;
				return true;
			}

			if (!evaluationModel.HaveSolventCorrections)
			{
				logger.Add(EvaluationTemplateMessageType.SolventCorrectionNotAvailable);
				evaluationModel.SolventCorrectionPerformed = false;
				return false;
			}

			evaluationModel.SolventCorrectionPerformed = true;
			return true;
		}
	}
}
