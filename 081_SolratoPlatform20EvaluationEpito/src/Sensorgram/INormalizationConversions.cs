/*
 * Declares a paired conversion and de-conversion of a value, each depending on the given curve.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Sensorgram
{
	public interface INormalizationConversions
	{
		double CalculateNormalizationConversion(ICurveModel curve, double value);
		double CalculateNormalizationDeConversion(ICurveModel curve, double value);
	}
}
