/*
 * Declares a positive control fit that maps x to an optional value.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.Interfaces
{
    internal interface IPositiveControlFitModel
    {
        double? Calculate(double x);
    }
}
