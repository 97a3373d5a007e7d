/*
 * Computes a squared residual sum as a nullable double, so callers must handle null.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.UValueCalculation.Interfaces
{
    internal interface ISquaredResidualSumCalculator
    {
        double? Calculate();
    }
}
