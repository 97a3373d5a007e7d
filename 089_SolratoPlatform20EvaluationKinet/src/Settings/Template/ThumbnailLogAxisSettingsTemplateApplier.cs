/*
 * Copies the logarithmic-scale flag from a thumbnail log-axis template onto the live thumbnail
 * axis settings. All three arguments must be non-null; a null one throws ArgumentNullException.
 */
using System;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.Models;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.Template
{
	internal static class ThumbnailLogAxisSettingsTemplateApplier
	{
		public static void Apply (ThumbnailLogAxisSettingsTemplateModel templateModel, ThumbnailLogAxisSettings evaluationModel, IEvaluationTemplateLogger logger)
		{
			if (templateModel == null) {
				throw new ArgumentNullException ("templateModel");
			}
			if (evaluationModel == null) {
				throw new ArgumentNullException ("evaluationModel");
			}
			if (logger == null) {
				throw new ArgumentNullException ("logger");
			}

			evaluationModel.IsLogarithmicScale = templateModel.IsLogarithmicScale;
		}
	}
}
