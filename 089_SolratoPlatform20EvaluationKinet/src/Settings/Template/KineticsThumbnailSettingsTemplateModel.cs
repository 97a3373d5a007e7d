/*
 * Thumbnail settings for kinetics/affinity curve groups. They extend the shared thumbnail template
 * with a thumbnail type, the affinity x-axis log setting and four display flags.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Template;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.Template
{
	public class KineticsThumbnailSettingsTemplateModel : ThumbnailSettingsTemplateModel
	{
		public ThumbnailType ThumbnailType { get; set; }
		/// <summary>
		/// Holds only the logarithmic-scale flag.
		/// </summary>
		public ThumbnailLogAxisSettingsTemplateModel AffinityXLogAxisSettings { get; set; }
		public bool IsSteadyStateAffinityLineShown { get; set; }
		public bool IsQualityControlSymbolShown { get; set; }
		public bool ExtrapolateAffinityCurves { get; set; }
		public bool ShowRmaxExpectedAndExtraCurves { get; set; }
	}
}
