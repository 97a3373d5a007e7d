/*
 * Holds the fit model identifier "OneToOne" as a compile-time string constant.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Resources
{
    internal class QualityControlConstants
    {
        public const string FitModelIdentifier = "OneToOne";
    }
}
