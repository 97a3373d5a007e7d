/*
 * Turns fit-model values into display strings: "name=value" pairs for global and report
 * parameters, a header joining the model description with its displayed parameters, and an
 * affinity description that names the Rmax setting. Each value formatter returns an empty string
 * when the model has no value. The header starts from the model name, or from the affinity
 * description for affinity models, and appends each displayed template parameter, then each
 * displayed report parameter.
 */
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Parameters;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.MachineLearning;
using System.Linq;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    internal static class FitModelDisplayTexts
    {
        public static string GetGlobalParameterValueAsString(string parameter, ParameterFormat format, FitModel fitModel)
        {
            var valueAsDouble = fitModel.GetGlobalParameterValue(parameter, FittedParameterType.Value);
            if (valueAsDouble != null)
            {
                var valueAsString = ParameterFormatter.Format(valueAsDouble.Value, format);
                return parameter + @"=" + valueAsString;
            }
            return "";
        }

        /// <summary>
        /// The suffix goes between the name and "=", so name "KD", suffix "x" and a formatted value
        /// give "KDx=" followed by the formatted value.
        /// </summary>
        public static string GetGlobalParameterValueAsString(string parameter, string suffix, ParameterFormat format, FitModel fitModel)
        {
            var valueAsDouble = fitModel.GetGlobalParameterValue(parameter, FittedParameterType.Value);
            if (valueAsDouble != null)
            {
                var valueAsString = ParameterFormatter.Format(valueAsDouble.Value, format);
                return parameter + suffix + @"=" + valueAsString;
            }
            return "";
        }

        private static string GetReportParameterValueAsString(string parameter, ParameterFormat format, FitModel fitModel)
        {
            var valueAsDouble = fitModel.GetReportParameterValue(parameter);
            if (valueAsDouble != null)
            {
                var valueAsString = ParameterFormatter.Format(valueAsDouble.Value, format);
                return parameter + @"=" + valueAsString;
            }
            return "";
        }

        public const string DisplayTextSeparator = "; ";
        /// <summary>
        /// An invalid result gives an empty header, so no parameter values from a failed fit are
        /// shown.
        /// </summary>
        public static string GetFittedFitInfoForDisplay(FitModel fitModel)
        {
            if (!fitModel.Results.IsValid)
            {
                return "";
            }
            var modelName = fitModel.Settings.Name;
            if (fitModel is FitModelAffinity fitModelAffinity)
            {
                modelName = GetCurrentExtraFitText(fitModelAffinity);
            }
            var headerText = modelName;

            // Every displayed parameter adds the separator even when it has no value, in which
            // case nothing follows the separator.
            headerText = fitModel.Settings.TemplateParameters.Where(p => p.Displayed).Aggregate(
                headerText,
                (current, parameter) => current + (DisplayTextSeparator + GetGlobalParameterValueAsString(parameter.Name, parameter.Format, fitModel)));

            headerText = fitModel.Settings.ReportParameters.Where(p => p.Displayed).Aggregate(
                headerText,
                (current, parameter) => current + (DisplayTextSeparator + GetReportParameterValueAsString(parameter.Name, parameter.Format, fitModel)));

            return headerText;
        }

        public static string GetCurrentExtraFitText(FitModelAffinity fitModelAffinity)
        {
            if (fitModelAffinity == null)
            {
                return string.Empty;
            }

            var description = fitModelAffinity.Settings.Name;

            var isConstantRmax = AffinityScreenConstantRmaxCurveProvider.GetRmaxParameter(fitModelAffinity).IsConstant;
            // With constant Rmax the constant label is appended only when the series has no
            // constant-Rmax fit model, so a series that has one shows the bare name; fitted Rmax
            // always gets the fitted label.
            var otherSuffix = fitModelAffinity.Series.HasConstantRmaxFitModel() ? string.Empty : " " + OppositeRmaxFitSettingCurveViewModel.ConstantRmaxText;

            return description + (isConstantRmax ? otherSuffix : " " + OppositeRmaxFitSettingCurveViewModel.FittedRmaxText);
        }

        public static string GetFitModel(FitModel fitModel)
        {
            // A null model or an invalid result gives an empty string instead of a name.
            if (fitModel == null || !fitModel.Results.IsValid) { return ""; }
            return fitModel.Settings.Name;
        }
    }
}
