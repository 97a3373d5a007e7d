/*
 * Two thumbnail kinds; Kinetics comes first, so it is the default.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
    public enum ThumbnailType
    {
        Kinetics,
        Affinity
    }
}
