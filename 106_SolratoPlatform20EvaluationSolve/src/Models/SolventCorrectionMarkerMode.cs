/*
 * Chooses between never marking curves and marking the curves that fall outside the correction
 * range.
 */
namespace Solrato.Platform20.Evaluation.SolventCorrectionEditor.Models
{
	public enum SolventCorrectionMarkerMode
	{
		NeverMarkCurves, MarkCurvesOutsideCorrectionRange
	}
}
