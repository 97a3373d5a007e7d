/*
 * Grades a parameter on three levels; OK comes first, so it is the default.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Models
{
    public enum ParameterQuality
    {
        OK,
        ApproachingLimits,
        OutsideLimits
    }
}
