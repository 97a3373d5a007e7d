/*
 * Copies solvent correction export settings from a template onto an evaluation model. This
 * template derives from EvaluationExportBaseTemplateModel rather than the item base, so after the
 * base applier runs, its five image and sort settings are copied one by one here.
 */
using System;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models.Template
{
	/// <summary>
	///     Class that allows to apply model settings from an export template.
	/// </summary>
	public static class EvaluationExportSolventCorrectionTemplateApplier
	{
		public static void Apply(EvaluationExportSolventCorrectionTemplateModel templateModel, EvaluationExportSolventCorrectionModel evaluationModel)
		{
			if (templateModel == null)
			{
				throw new ArgumentNullException("templateModel");
			}

			if (evaluationModel == null)
			{
				throw new ArgumentNullException("evaluationModel");
			}

			EvaluationExportBaseTemplateApplier.Apply(templateModel, evaluationModel);

			// These five fields replace the item-base applier. There is SortBy, and there are no
			// IncludeExcludedData or TableColumnOption fields.
			evaluationModel.ImagesIncluded = templateModel.ImagesIncluded;
			evaluationModel.ImageSize = templateModel.ImageSize;
			evaluationModel.SortBy = templateModel.SortBy;
			evaluationModel.ImagePosition = templateModel.ImagePosition;
			evaluationModel.ImagesPerRow = templateModel.ImagesPerRow;
		}
	}
}
