using Solrato.Platform20.Evaluation.SolventCorrectionEditor.ViewModels.Template;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models.Template
{
	/// <summary>
	///     Export template containing settings for export evaluation item solvent correction curve.
	/// </summary>
	public class EvaluationExportSolventCorrectionTemplateModel : EvaluationExportBaseTemplateModel
	{
		/// <summary>
		/// These duplicate the item base image settings because this class derives from the plain
		/// base template. There is no included-excluded-data or column option here.
		/// </summary>
		public bool ImagesIncluded { get; set; }
		public ExportImageSize ImageSize { get; set; }
		public ExportSortByChannelCycle SortBy { get; set; }
		public ExportImagePosition ImagePosition { get; set; }
		public int ImagesPerRow { get; set; }
	}
}
