namespace Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models.Template
{
	/// <summary>
	///     Export template containing settings for export evaluation item plot.
	/// </summary>
	public class EvaluationExportPlotTemplateModel : EvaluationExportEvaluationItemBaseTemplateModel
	{
		/// <summary>
		/// Stored and applied as it is, with no conversion.
		/// </summary>
		public bool IncludeAdjustments { get; set; }
	}
}
