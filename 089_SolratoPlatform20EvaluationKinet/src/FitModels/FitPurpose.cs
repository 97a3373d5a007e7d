/*
 * Lists what a fit is for: none, affinity or kinetics.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels
{
    public enum FitPurpose
    {
        None,
        Affinity,
        Kinetics
    }
}
