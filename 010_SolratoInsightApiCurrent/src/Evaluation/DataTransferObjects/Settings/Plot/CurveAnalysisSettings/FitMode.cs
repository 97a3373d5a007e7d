/*
 * Curve fit input: original data, normalized data, or restricted fit.
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Plot.CurveAnalysisSettings
{
    public enum FitMode
	{
		OriginalData,
		NormalizedData,
		RestrictedFit,
	}
}
