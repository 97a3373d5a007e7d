/*
 * Result table calculation: ratio, ratio as a percentage, or logarithmic.
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Plot.CurveAnalysisSettings
{
    public enum ResultTableCalculationType
	{
		Ratio,
		RatioPercentage,
		Logarithmic,
	}
}
