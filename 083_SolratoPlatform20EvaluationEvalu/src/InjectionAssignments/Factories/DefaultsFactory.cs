/*
 * Chooses the default variable and response injections for an injection map through three
 * fallbacks. First it records whether Capture, the first analyte-like type present at index 0, and
 * Enhancement are constant or variable, and looks that combination up in Scenarios. On a match,
 * both keys use index 0 and that analyte-like type. Otherwise it takes the first other type that
 * is variable at index 0 for both keys, and failing that, the map's first response injection.
 */
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Resources;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Factories
{
    internal static class DefaultsFactory
    {
        public static DefaultInjections GetDefaultInjections(InjectionMap map)
        {
            var analyteOrSimilarWithCombination = GetCombinationAndAnalyteOrSimilar(map);
            var defaults = Scenarios.GetDefaults(analyteOrSimilarWithCombination.Combination);

            if (!defaults.IsNone)
            {
                // The scenario's Variable and Response become concrete types through the
                // analyte-like type found. That type stays None when no analyte-like type appears
                // at index 0.
                var variable = defaults.Variable.ToVariablesType(analyteOrSimilarWithCombination.AnalyteOrSimilar);
                var response = defaults.Response.ToVariablesType(analyteOrSimilarWithCombination.AnalyteOrSimilar);

                return new DefaultInjections(new InjectionKey(variable, 0), new InjectionKey(response, 0));
            }

            foreach (var type in OtherInjections.Types)
            {
                if (map.IsVariableIndex0(type))
                {
                    return new DefaultInjections(new InjectionKey(type, 0), new InjectionKey(type, 0));
                }
            }

            //  Just take any injection possible, otherwise crash
            var first = map.GetResponseInjections(VariablesType.None).First();

            return new DefaultInjections(first, first);
        }

        private static CombinationAndAnalyteOrSimilar GetCombinationAndAnalyteOrSimilar(InjectionMap map)
        {
            VariablesType analyteOrSimilar = VariablesType.None;
            ConstantOrVariable constantOrVariable = ConstantOrVariable.None;

            // The order of TypesSimilarToAnalyte sets precedence: the first type whose index-0
            // state is not None wins, and the loop stops there.
            foreach (VariablesType type in SimilarInjections.TypesSimilarToAnalyte)
            {
                var c = map.GetConstantOrVariableIndex0(type);
                if (!Equals(c, ConstantOrVariable.None))
                {
                    analyteOrSimilar = type;
                    constantOrVariable = c;
                    break;
                }
            }

            // The combination holds Capture, the analyte-like state and Enhancement in that order,
            // each read at index 0 only.
            var combination = new Combination(
                map.GetConstantOrVariableIndex0(VariablesType.Capture),
                constantOrVariable,
                map.GetConstantOrVariableIndex0(VariablesType.Enhancement));
            return new CombinationAndAnalyteOrSimilar(combination, analyteOrSimilar);
        }
    }
}
