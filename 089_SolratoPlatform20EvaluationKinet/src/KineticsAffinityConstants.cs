/*
 * Holds fixed timing and window values for kinetics/affinity evaluation, with no units stated
 * here. The baseline is offset -5 relative to injection start with a window of 5. The affinity
 * range sits 5 after the end, with a default window of 5 inside the allowed range 1 to 35.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness
{
    public static class KineticsAffinityConstants
    {
        internal const int TimeBeforeInjectionStart = 60;
        internal const int TimeAfterDissociationEnd = 10;

        internal const int BaselineTimeBeforeInjectionStart = -5;
        internal const int BaselineWindow = 5;

        internal const RelativePosition AffinityRangeRelativePosition = RelativePosition.AfterEnd;
        internal const double AffinityRangeRelativeTime = 5;
        internal const int AffinityRangeWindow = 5;
        internal const int AffinityRangeMinimumWindow = 1;
        internal const int AffinityRangeMaximumWindow = 35;
    }

}
