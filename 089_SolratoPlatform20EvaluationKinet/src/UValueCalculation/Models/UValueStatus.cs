/*
 * States of a U value calculation; NotCalculated comes first, so it is the default.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.UValueCalculation.Models
{
    public enum UValueStatus
    {
        NotCalculated,
        CalculationFailed,
        CalculationSuccessful
    }
}
