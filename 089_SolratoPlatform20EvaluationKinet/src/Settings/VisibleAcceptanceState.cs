/*
 * Choices for the acceptance filter; Accepted is the default, and All comes last.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
    public enum VisibleAcceptanceState
    {
        Accepted,
        Rejected,
        Uncertain,
        All
    }
}
