/*
 * Two kinetic grouping modes; Serial comes first, so it is the default.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
    public enum KineticGroupingMode
    {
        Serial,
        Parallel
    }
}
