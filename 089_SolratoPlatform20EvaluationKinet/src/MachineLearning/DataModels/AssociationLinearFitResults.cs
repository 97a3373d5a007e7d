/*
 * Immutable pair of results from an association linear fit, the average absolute residual and the
 * slope, either of which may be null.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels
{
	internal readonly struct AssociationLinearFitResults
	{
		public AssociationLinearFitResults(double? averageAbsoluteResidual, double? slope)
		{
			AverageAbsoluteResidual = averageAbsoluteResidual;
			Slope = slope;
		}
		public double? AverageAbsoluteResidual { get; }
		public double? Slope { get; }
	}
}
