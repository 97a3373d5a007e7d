/*
 * Declares a fitted square sum step that returns a bool, and a nullable calculation for two
 * parameter names at a given U value.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.UValueCalculation.Interfaces
{
    internal interface IUValueCombinationCalculator
    {
        bool CalculateFittedSquareSum();

        double? Calculate(string name1, string name2, double uValue);
    }
}
