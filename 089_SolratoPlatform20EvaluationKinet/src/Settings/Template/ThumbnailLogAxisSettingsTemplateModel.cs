/*
 * Template form of a thumbnail axis setting: only whether its scale is logarithmic.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.Template
{
	public class ThumbnailLogAxisSettingsTemplateModel
	{
		public bool IsLogarithmicScale { get; set; }
	}
}
