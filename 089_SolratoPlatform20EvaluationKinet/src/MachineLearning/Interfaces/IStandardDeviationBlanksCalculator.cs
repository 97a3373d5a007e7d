/*
 * Declares one calculation whose result is a nullable double, so callers must handle null.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces
{
    internal interface IStandardDeviationBlanksCalculator
    {
        double? Calculate();
    }
}
