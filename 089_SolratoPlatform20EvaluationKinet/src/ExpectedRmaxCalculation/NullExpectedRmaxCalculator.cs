/*
 * Implements the calculator contract without doing any work: every series gets null, and
 * discarding control calculations does nothing.
 */
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation
{
    internal sealed class NullExpectedRmaxCalculator : IExpectedRmaxCalculator
    {
        public double? Calculate(SeriesModel seriesModel) => null;

        public void DiscardControlCalculations()
        {
        }
    }
}
