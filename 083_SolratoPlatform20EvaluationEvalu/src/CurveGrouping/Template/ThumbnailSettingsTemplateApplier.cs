/*
 * Applies a thumbnail settings template to a live thumbnail settings model. Toggle selection and
 * size are copied directly. Each axis is then passed to ThumbnailAxisSettingsTemplateApplier,
 * which overwrites the live axis object in place.
 */
using System;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.Models;


namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Template
{
	public static class ThumbnailSettingsTemplateApplier
	{
		public static void Apply(
			ThumbnailSettingsTemplateModel templateModel,
			ThumbnailSettingsModel evaluationModel,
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

			evaluationModel.IsToggleSelection = templateModel.IsToggleSelection;
			evaluationModel.ThumbnailSize = templateModel.ThumbnailSize;

			// If an axis object is null, the axis applier throws ArgumentNullException after
			// toggle selection and size have already been written, leaving the model partly
			// updated.
			ThumbnailAxisSettingsTemplateApplier.Apply(templateModel.XSettings, evaluationModel.XSettings, logger);
			ThumbnailAxisSettingsTemplateApplier.Apply(templateModel.YSettings, evaluationModel.YSettings, logger);
		}
	}
}
