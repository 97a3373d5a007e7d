/*
 * Declares a service that computes an optional expected Rmax per series and can discard the
 * control calculations it holds.
 */
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.Interfaces
{
    public interface IExpectedRmaxCalculator
    {
        double? Calculate(SeriesModel seriesModel);

        void DiscardControlCalculations();
    }
}
