namespace Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models.Template
{
	/// <summary>
	///     Export template containing settings for export evaluation item report point table.
	/// </summary>
	public class EvaluationExportReportPointTableTemplateModel : EvaluationExportBaseTemplateModel
	{
	}
}
