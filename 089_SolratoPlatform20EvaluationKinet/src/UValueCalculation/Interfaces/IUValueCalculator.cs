/*
 * Runs a U value calculation and returns its outcome as a single UValueResults object.
 */
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.UValueCalculation.Models;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.UValueCalculation.Interfaces
{
    internal interface IUValueCalculator
    {
        UValueResults Calculate();
    }
}
