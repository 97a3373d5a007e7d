/*
 * Declares a calculator that returns an optional value computed for a series model.
 */
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces
{
    public interface IKdFittedRmaxDividedByKdConstantRmaxCalculator
    {
        double? Calculate(SeriesModel seriesModel);
    }
}
