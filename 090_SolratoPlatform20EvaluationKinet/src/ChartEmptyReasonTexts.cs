/*
 * Maps each ChartEmptyReason to a message explaining why a series' chart is empty. None, and any
 * value missing from the table, yield an empty string, so callers never receive null.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    internal static class ChartEmptyReasonTexts
    {
        private static readonly Dictionary<ChartEmptyReason, string> Texts = new Dictionary
            <ChartEmptyReason, string>()
        {
            { ChartEmptyReason.None, string.Empty },
            { ChartEmptyReason.NoSensorgrams, "The series contains no sensorgrams." },
            { ChartEmptyReason.NoIncludedSensorgrams, "The series contains no included sensorgrams." },
            { ChartEmptyReason.NoIncludedSensorgramsWithConcentration, "The series contains no included sensorgrams with non-zero concentration." }
        };

        public static string GetText(ChartEmptyReason chartEmptyReason)
        {
            // An unmapped reason returns an empty string instead of throwing.
            return Texts.TryGetValue(chartEmptyReason, out var text) ? text : string.Empty;
        }
    }
}
