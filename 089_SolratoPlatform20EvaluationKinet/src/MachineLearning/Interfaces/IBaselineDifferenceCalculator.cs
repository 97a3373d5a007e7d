/*
 * Declares a calculator that returns an optional baseline difference for a series.
 */
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces
{
    public interface IBaselineDifferenceCalculator
    {
        double? Calculate(SeriesModel seriesModel);
    }
}
