using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Common
{
    /// <summary>
    /// Display names of the evaluation enums: the member name split into words ("ContactTimeA"
    /// gives "Contact time A"), except where a fixed text is listed.
    /// </summary>
    public static class EnumDisplayNames
    {
        private static readonly Dictionary<string, string> FixedNames = new Dictionary<string, string>(StringComparer.Ordinal)
        {
            { "Aba", "ABA" },
            { "Sd", "SD" },
            { "Lrsd", "LRSD" },
            { "CarryOverControl", "Carry-over control" },
            { "SckConcentration", "SCK concentration" },
            { "PreAnalyteSolution", "Pre-analyte solution" },
            { "PreAnalyteContactTime", "Pre-analyte contact time" },
            { "IaETransfer", "Inject and elute transfer" },
            { "IaEWash", "Inject and elute wash" },
            { "IaEIncubation", "Inject and elute incubation" },
            { "IaEDeposition", "Inject and elute deposition" },
            { "CurveId", "Curve" },
            { "RunNumber", "Run" },
            { "CycleId", "Cycle" },
            { "Type", "Sensorgram type" },
            { "RLargerThanRmax", "R larger than Rmax" },
            { "RmaxControl", "Rmax control" },
        };

        public static string ToDisplayName(this InjectVariableType value) => Name(value);

        public static string ToDisplayName(this InjectionDataModelType value) => Name(value);

        public static string ToDisplayName(this NamedSubInjectionType value) => value == NamedSubInjectionType.None ? string.Empty : value.ToString();

        /// <summary>
        /// The injection type followed by the sub-injection, e.g. "Dual A"; no sub-injection gives
        /// the injection type alone.
        /// </summary>
        public static string ToDisplayName(InjectionDataModelType injectionType, NamedSubInjectionType namedSubInjection) =>
            namedSubInjection == NamedSubInjectionType.None ? Name(injectionType) : Name(injectionType) + " " + namedSubInjection;

        public static string ToDisplayName(this ControlDataModelType value) => Name(value);

        public static string ToDisplayName(this CycleDataModel.StepPurposeDataModelType value) => Name(value);

        public static string ToDisplayName(this GeneralVariableType value) => Name(value);

        public static string ToDisplayName(this BoundaryColumnType value) => Name(value);

        public static string ToDisplayName(this ResponseType value) => Name(value);

        public static string ToDisplayName(this CurveAnalysisMissingData value) => Name(value);

        public static string ToDisplayName(this InstrumentType value) => Name(value, false);

        /// <summary>
        /// Responses and their deviations are in RU, slopes in RU/s.
        /// </summary>
        public static string ToUnitDisplayName(ResponseType responseType) => responseType == ResponseType.Slope ? "RU/s" : "RU";

        /// <summary>
        /// The concentration unit of the curves' runs: empty without curves, "Varying" when the
        /// runs differ.
        /// </summary>
        public static string ConcentrationUnitFor(IEnumerable<ICurveModel> curves)
        {
            var units = curves.Select(c => c.ConcentrationUnitAsString).Distinct(StringComparer.Ordinal).ToList();
            return units.Count == 0 ? string.Empty : units.Count == 1 ? units[0] : "Varying";
        }

        private static string Name(Enum value, bool lowerCaseWords = true)
        {
            var name = value.ToString();
            if (FixedNames.TryGetValue(name, out var fixedName))
            {
                return fixedName;
            }

            var text = new StringBuilder();
            for (var i = 0; i < name.Length; i++)
            {
                var c = name[i];
                var wordStart = i > 0 && ((char.IsUpper(c) && char.IsLower(name[i - 1]))
                                          || (char.IsDigit(c) && char.IsLetter(name[i - 1]))
                                          || (char.IsUpper(c) && char.IsUpper(name[i - 1]) && i + 1 < name.Length && char.IsLower(name[i + 1])));
                if (wordStart)
                {
                    text.Append(' ');
                }

                // A lone capital after a space is a suffix such as the A of "Solution A" and keeps its case.
                var isSuffix = i + 1 == name.Length || char.IsUpper(name[i + 1]);
                text.Append(wordStart && lowerCaseWords && !isSuffix ? char.ToLowerInvariant(c) : c);
            }

            return text.ToString();
        }
    }
}
