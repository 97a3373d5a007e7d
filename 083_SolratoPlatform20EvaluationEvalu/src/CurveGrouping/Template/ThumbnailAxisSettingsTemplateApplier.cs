/*
 * Copies one axis's scale settings from a template onto the live thumbnail axis settings,
 * overwriting the manual minimum, manual maximum and scale mode. ThumbnailSettingsTemplateApplier
 * calls it once for each axis.
 */
using System;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.Models;


namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Template
{
	internal static class ThumbnailAxisSettingsTemplateApplier
	{
		public static void Apply(
			ThumbnailAxisSettingsTemplateModel templateModel,
			ThumbnailAxisSettings evaluationModel,
			IEvaluationTemplateLogger logger)
		{
			if (templateModel == null)
			{
				throw new ArgumentNullException(nameof(templateModel));
			}

			if (evaluationModel == null)
			{
				throw new ArgumentNullException(nameof(evaluationModel));
			}

			if (logger == null)
			{
				throw new ArgumentNullException(nameof(logger));
			}

			// Both manual bounds are copied whatever the scale mode is, so a template in automatic
			// mode still overwrites them.
			evaluationModel.ManualMax = templateModel.ManualMax;
			evaluationModel.ManualMin = templateModel.ManualMin;
			evaluationModel.ScaleMode = templateModel.ScaleMode;
		}
	}
}
