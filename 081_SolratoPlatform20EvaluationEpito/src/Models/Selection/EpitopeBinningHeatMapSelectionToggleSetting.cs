/*
 * Two-value enum whose default value, zero, is NoToggle.
 */
namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.Selection
{
	public enum EpitopeBinningHeatMapSelectionToggleSetting
	{
		NoToggle,
		Toggle
	}
}
