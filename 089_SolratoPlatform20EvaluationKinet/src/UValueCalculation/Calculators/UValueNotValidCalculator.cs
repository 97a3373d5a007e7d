/*
 * Returns a fixed result with status NotCalculated, direction ka and a null value, for fits where
 * no U-value applies.
 */
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.UValueCalculation.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.UValueCalculation.Models;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.UValueCalculation.Calculators
{
    class UValueNotValidCalculator : IUValueCalculator
    {
        public UValueResults Calculate()
        {
            return new UValueResults(UValueStatus.NotCalculated, UValueDirection.ka, null);
        }
    }
}
