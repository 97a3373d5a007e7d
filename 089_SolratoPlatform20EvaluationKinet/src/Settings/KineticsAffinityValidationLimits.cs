/*
 * Supplies validation ranges for constant Rmax inputs: response units from 0 to 100000 and Daltons
 * from 1 to int.MaxValue, each as a new object per call.
 */
using Solrato.Platform20.Common.Validation;

// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
    public static class KineticsAffinityValidationLimits
    {
        public static ValidationDouble ConstantRmaxResponseUnitValidationLimits()
        {
            return new ValidationDouble(0, 100000);
        }

        public static ValidationDouble ConstantRmaxDaltonValidationLimits()
        {
            return new ValidationDouble(1, int.MaxValue);
        }
    }
}
