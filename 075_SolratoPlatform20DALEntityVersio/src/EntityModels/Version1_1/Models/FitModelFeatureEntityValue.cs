/*
 * Byte codes for fit model features; the kinetics models take 0 to 3 and the affinity models take
 * 4 and 5.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_1.Models
{
    public enum FitModelFeatureEntityValue : byte
    {
        KineticsOneToOneDissociation = 0,
        KineticsBivalentAnalyte = 1,
        KineticsHeterogenousLigand = 2,
        KineticsTwoStateReaction = 3,
        AffinitySteadyStateConstantRmax = 4,
        AffinityMultiSiteConstantRmax = 5

    }
}
