/*
 * Acceptance states for a series; Undecided comes first, so it is the default.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
    public enum AcceptanceState
    {
        Undecided,
        Accepted,
        Rejected,
        Uncertain
    }
}
