/*
 * Detects fit settings for the model named by InvalidReportParameterModelIdentifier that include
 * the report parameter InvalidReportParameterName, with both names matched by exact ordinal
 * comparison. HasFittedInvalidReportParameter adds the further condition that the fit's results
 * are valid. The public constants hold the model's display name and the parameter name, both with
 * and without its unit.
 */
using System;
using System.Linq;

using JetBrains.Annotations;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels
{
    public static class InvalidParameterHandler
    {
        private const string InvalidReportParameterModelIdentifier = "BivalentAnalyte";

        public const string InvalidReportParameterModelName = "Bivalent analyte";
        public const string InvalidReportParameterName = "KD2";
        public const string InvalidReportParameterNameAndUnit = "KD2 (M)";

        [Pure]
        public static bool HasInvalidReportParameter(this FitSettingsModel settings)
        {
            if (string.Equals(settings.Identifier, InvalidReportParameterModelIdentifier, StringComparison.Ordinal))
            {
                return settings.ReportParameters.Any(p => string.Equals(p.Name, InvalidReportParameterName, StringComparison.Ordinal));
            }

            return false;
        }

        [Pure]
        public static bool HasFittedInvalidReportParameter(this FitModel fitModel)
        {
            // IsValid is checked first, so the settings are inspected only when the fit results
            // are valid.
            return
                fitModel.Results.IsValid && 
                HasInvalidReportParameter(fitModel.Settings);
        }
    }
}
