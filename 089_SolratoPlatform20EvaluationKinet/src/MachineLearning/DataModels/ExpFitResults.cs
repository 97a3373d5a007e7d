/*
 * Immutable result of an exponential fit holding its average and maximum absolute residuals,
 * either of which may be null.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels
{
	internal readonly struct ExpFitResults
	{
		public ExpFitResults(double? averageAbsoluteResidual, double? maxAbsoluteResidual)
		{
			AverageAbsoluteResidual = averageAbsoluteResidual;
			MaxAbsoluteResidual = maxAbsoluteResidual;
		}

		public double? AverageAbsoluteResidual { get; }
		public double? MaxAbsoluteResidual { get; }
	}
}
