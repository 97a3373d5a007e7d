/*
 * Builds the multi-line tooltip text for a series on the on/off rate map, in a kinetics or an
 * affinity variant. Both variants start with an optional run number, the group key, and ligand and
 * analyte names taken from the series' curves. Kinetics then adds ka and kd and the reported KD of
 * the kinetics fit, while affinity adds KD of the affinity fit. The series' assigned curve marker
 * names follow, one per line, and labels and values are separated by tabs.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.OnOffRateMap
{
    using System;
    using System.Globalization;
    using System.Text;
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Parameters;
    using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

    public static class SeriesTooltipBuilder
    {
        public static string KineticsOnOffRateName(SeriesModel series)
        {
            return CreateName(series, true);
        }

        public static string AffinityOnOffRateName(SeriesModel series)
        {
            return CreateName(series, false);
        }

        private static string CreateName(SeriesModel series, bool kinetics)
        {
            var builder = new StringBuilder();
            // The run prefix, for example "Run 3, ", is written only when the series has a run
            // number, and it shares a line with the group key.
            if (series.RunNumber.HasValue)
            {
                builder.Append("Run ");
                builder.Append(series.RunNumber.Value.ToString(CultureInfo.CurrentCulture));
                builder.Append(", ");
            }
            // Semicolon separators in the group key are shown as commas, for example "A;B" becomes
            // "A, B".
            builder.AppendLine(series.GroupKey.Replace(";", ", "));
            builder.Append("Ligand\t");
            builder.AppendLine(series.GetDistinctCurveValue(curve => curve.VariableAndResponseInjectionProvider.LigandNameOfSelectedResponseInjection(curve.LigandModel)));
            builder.Append("Analyte\t");
            builder.AppendLine(series.GetDistinctCurveValue(curve => curve.VariableAndResponseInjectionProvider.ResponseInjection(curve.Injections).SolutionFromTypePatternConcatenateSubInjections()));
            if (kinetics)
            {
                KineticsAppendToolTipResults(series, builder);
            }
            else
            {
                AffinityAppendToolTipResults(series, builder);
            }
            // A line break is written before each marker name, so every name starts on a new line
            // after the last result line.
            foreach (var curveMarkerName in series.AssignedCurveMarkerNames)
            {
                builder.AppendLine();
                builder.Append(curveMarkerName);
            }
            return builder.ToString();
        }

        private static void KineticsAppendToolTipResults(SeriesModel series, StringBuilder builder)
        {
            var fitModel = series.CurrentFitModelKinetics;
            // ka and kd are fitted global parameter values, and each is followed by a line break
            // even when it is missing. The kinetics KD is taken from the report parameters
            // instead.
            AppendParameterValue(builder, fitModel, "ka", "1/Ms"); builder.AppendLine();
            AppendParameterValue(builder, fitModel, "kd", "1/s"); builder.AppendLine();
            AppendReportParameterValue(builder, fitModel, "KD", "M");
        }

        private static void AffinityAppendToolTipResults(SeriesModel series, StringBuilder builder)
        {
            var fitModel = series.CurrentFitModelAffinity;
            AppendParameterValue(builder, fitModel, "KD", "M");
        }

        private static void AppendParameterValue(StringBuilder builder, FitModel fitModel, string parameterName, string unit)
        {
            var parameterValue = fitModel.GetGlobalParameterValue(parameterName, FittedParameterType.Value);
            // A missing value appends nothing, not even the parameter name.
            if (!parameterValue.HasValue)
            {
                return;
            }

            Append(builder, parameterName, parameterValue.Value, unit);
        }

        private static void AppendReportParameterValue(StringBuilder builder, FitModel fitModel, string parameterName, string unit)
        {
            var parameterValue = fitModel.GetReportParameterValue(parameterName);
            if (!parameterValue.HasValue)
            {
                return;
            }

            Append(builder, parameterName, parameterValue.Value, unit);
        }

        /// <summary>
        /// Writes the name, a tab, the formatted value, a tab and the unit in parentheses, for
        /// example "kd", tab, value, tab, "(1/s)". No line break is added at the end.
        /// </summary>
        private static void Append(StringBuilder builder, string parameterName, double value, string unit)
        {
            builder.Append(parameterName);
            builder.Append('\t');
            builder.Append(ParameterFormatter.Format(value, ParameterFormat.Fitted));
            builder.Append('\t');
            builder.Append("(");
            builder.Append(unit);
            builder.Append(')');
        }
    }
}
