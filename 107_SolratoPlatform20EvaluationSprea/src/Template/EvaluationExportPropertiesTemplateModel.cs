namespace Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models.Template
{
	/// <summary>
	///     Export template containing settings for export evaluation item properties.
	/// </summary>
	public class EvaluationExportPropertiesTemplateModel : EvaluationExportBaseTemplateModel
	{
	}
}
