/*
 * How a fit parameter is handled: held constant, fitted locally, or fitted globally.
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.KineticsAffinity
{
    public enum ParameterFit
	{
		Constant,
		FitLocal,
		FitGlobal
	}
}
