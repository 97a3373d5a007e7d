using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models.Template
{
	/// <summary>
	///     Export template containing settings for export evaluation item affinity.
	/// </summary>
	public class EvaluationExportKineticsAffinityTemplateModel : EvaluationExportEvaluationItemBaseTemplateModel
	{
		/// <summary>
		/// These three values are carried unchanged through mapping and applying.
		/// </summary>
		public bool IncludeOnOffRateMap { get; set; }
		public KineticsAffinityPurpose Purpose { get; set; }
		public bool IncludeRejectedSeries { get; set; }
	}
}
