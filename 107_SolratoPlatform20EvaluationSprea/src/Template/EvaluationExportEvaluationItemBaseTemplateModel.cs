namespace Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models.Template
{
	/// <summary>
	///     Export template containing settings for export evaluation items (e.g. sensorgram, plot, affinity).
	/// </summary>
	public abstract class EvaluationExportEvaluationItemBaseTemplateModel : EvaluationExportBaseTemplateModel
	{
		/// <summary>
		/// Sensorgram, plot and kinetics/affinity templates inherit these settings. Solvent
		/// correction declares its own copies and has no IncludeExcludedData or TableColumnOption.
		/// </summary>
		public bool ImagesIncluded { get; set; }
		public ExportImageSize ImageSize { get; set; }
		public bool IncludeExcludedData { get; set; }
		public ExportTableColumnOption TableColumnOption { get; set; }
		public ExportImagePosition ImagePosition { get; set; }
		public int ImagesPerRow { get; set; }
	}
}
