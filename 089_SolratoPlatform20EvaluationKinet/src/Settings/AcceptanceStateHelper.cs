/*
 * Extension methods on AcceptanceState: a series is read-only once it is Accepted or Rejected, and
 * every other state counts as editable.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
    public static class AcceptanceStateHelper
    {
        public static bool IsSeriesReadOnly(this AcceptanceState acceptanceState)
        {
            return acceptanceState == AcceptanceState.Accepted || acceptanceState == AcceptanceState.Rejected;
        }
        
        public static bool IsSeriesEditable(this AcceptanceState acceptanceState)
        {
            return !acceptanceState.IsSeriesReadOnly();
        }
    }
}
