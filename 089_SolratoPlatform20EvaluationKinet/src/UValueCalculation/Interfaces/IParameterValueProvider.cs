/*
 * Holds one double parameter value that callers can both read and write.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.UValueCalculation.Interfaces
{
    internal interface IParameterValueProvider
    {
        double Value { get; set; }
    }
}
