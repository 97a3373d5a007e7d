/*
 * Maps fit-model messages to the text shown to the user. The missing-initial-value message gets a
 * detailed text naming the parameters when any are reported. Every other message comes from a
 * fixed table, and a message without an entry gives an empty string.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    internal static class FitModelMessageTexts
    {
        public static string GetText(FitModelMessage message, MissingParametersModel missingParameters)
        {
            // Without reported parameters this message falls through to the generic table text.
            if (message == FitModelMessage.InitialValueMissing && missingParameters.HasParameters)
            {
                return GetInitialValueText(missingParameters);
            }
            if (!Messages.TryGetValue(message, out string result))
            {
                return string.Empty;
            }
            return result;
        }

        private static string GetInitialValueText(MissingParametersModel missingParameters)
        {
            // A missing "Conc" outside the initial value table takes priority over every other
            // missing parameter.
            if (missingParameters.ParametersNotInInitialValuesTable.Contains("Conc"))
            {
                return "Fit requires non-zero concentration variables for all included sensorgrams.";
            }

            // Parameters in the table are reported before those outside it; for "ka" and "kd" the
            // text is "Initial value missing for parameter ka, kd.".
            if (missingParameters.ParametersInInitialValuesTable.Any())
            {
                return "Initial value missing for parameter " + string.Join(", ", missingParameters.ParametersInInitialValuesTable) + ".";
            }

            return "Variable missing for parameter " + string.Join(", ", missingParameters.ParametersNotInInitialValuesTable) + ".";
        }

        /// <summary>
        /// Static and fixed, so every call looks up the same texts.
        /// </summary>
        private static readonly Dictionary<FitModelMessage, string> Messages = new Dictionary<FitModelMessage, string>()
        {
            { FitModelMessage.None, string.Empty },
            { FitModelMessage.InitialValueMissing, "At least one parameter is missing initial value." },
            { FitModelMessage.CalculationError, "A calculation error occurred." },
            { FitModelMessage.NoCurvesIncluded, "No sensorgrams are included." },
            { FitModelMessage.TooManyParameters, "Too many parameters." },
            { FitModelMessage.TooManyCurves, "Too many sensorgrams." },
            { FitModelMessage.TooManyIterations, "Too many iterations." },
            { FitModelMessage.ThreeConcentrationsRequired, "Fit requires at least three unique concentrations." },
            { FitModelMessage.ThreeConcentrationsRequiredForEachRmax, "Fit requires at least three unique concentrations for each Rmax." },
            { FitModelMessage.ThreeConcentrationsRequiredForEachCycle, "Fit requires at least three unique concentrations for each cycle." },
            { FitModelMessage.Canceled, "Fit canceled" }
        };
    }
}
