/*
 * Converts between FitType values and their display strings through one static dictionary.
 * AsString looks a type up directly, GetTypeFromString searches the dictionary's values in
 * reverse, and ListOfAllTypes lists every declared enum value, whether or not it has a string.
 */
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment.AdjustmentForControl
{
    public static class AdjustmentForControlFitType
    {
        private static readonly Dictionary<FitType, string> Mapping = new Dictionary<FitType, string>()
        {
            { FitType.Linear, FitTypeLinear},
            { FitType.Polynomial, FitTypePolynomial},
            { FitType.None, FitTypeNone},
        };

        public const string FitTypeLinear = "Linear";
        public const string FitTypePolynomial = "Polynomial";
        public const string FitTypeNone = "N/A";

        public static string AsString(FitType type)
        {
            // Throws KeyNotFoundException for any FitType that has no entry in Mapping.
            return Mapping[type];
        }

        public static FitType GetTypeFromString(string type)
        {
            // Exact, case-sensitive match on the value. An unmatched string such as "linear"
            // leaves the list empty, so indexing [0] throws ArgumentOutOfRangeException.
            return Mapping.Where(k => k.Value == type).Select(k => k.Key).ToList()[0];
        }

        public static List<FitType> ListOfAllTypes()
        {
            return ((FitType[])System.Enum.GetValues(typeof(FitType))).Cast<FitType>().Select(type => type).ToList();
        }
    }
}
