using System;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models.Template
{
	/// <summary>
	///     Class that allows to apply model settings from an export template.
	/// </summary>
	public static class EvaluationExportReportPointTableTemplateApplier
	{
		/// <summary>
		/// Report point tables add no fields of their own, so only the shared base settings are
		/// applied.
		/// </summary>
		public static void Apply(EvaluationExportReportPointTableTemplateModel templateModel, EvaluationExportReportPointTableModel evaluationModel)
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
		}
	}
}
