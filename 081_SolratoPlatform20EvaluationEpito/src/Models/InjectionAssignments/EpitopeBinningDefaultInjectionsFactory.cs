/*
 * Chooses which injections of an injection map act as primary antibody, secondary antibody and
 * antigen in epitope binning. GetDefaultInjections first reduces the map's capture entries to one
 * chosen capture placed at index 0. From that reduced map it derives a combination of capture and
 * analyte-like states and asks Scenarios for matching defaults. When a scenario matches, capture
 * positions are mapped back to the chosen capture's real index. With no match it fills the roles
 * from the map's keys by position, and for an empty map it uses the first response injection of
 * type None.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Resources;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.InjectionAssignments
{
    internal static class EpitopeBinningDefaultInjectionsFactory
    {
        #region Public and Internal Methods

        public static DefaultInjections GetDefaultInjections(InjectionMap map)
        {
            var captureInjectToUseForMatching = GetMultiCaptureInjectToUseForMatching(map);
            // The combination reads the capture only at index 0, so the chosen capture is moved
            // there; the original map is not changed and is still what the fallbacks below read.
            var mapWithModifiedCaptureIndex = CreateMapWithExtractedCaptureForMatch(map, captureInjectToUseForMatching);
            var combinationAndAnalyteOrSimilar = GetCombinationAndAnalyteOrSimilar(mapWithModifiedCaptureIndex);
            var defaults = Scenarios.GetDefaults(combinationAndAnalyteOrSimilar.Combination);

            if (!defaults.IsNone)
            {
                // Scenario defaults refer to the capture at index 0 of the reduced map; this turns
                // them back into the chosen capture's own index, e.g. Capture,0 becomes Capture,2
                // when the chosen capture had index 2.
                defaults = UpdateDefaultsWithUsedCaptureIndex(defaults, captureInjectToUseForMatching);

                return new DefaultInjections(
                    Converters.ToDefaultInjection(defaults.PrimaryAntibody, combinationAndAnalyteOrSimilar.AnalyteOrSimilar),
                    Converters.ToDefaultInjection(defaults.SecondaryAntibody, combinationAndAnalyteOrSimilar.AnalyteOrSimilar),
                    Converters.ToDefaultInjection(defaults.Antigen, combinationAndAnalyteOrSimilar.AnalyteOrSimilar));
            }

            // No scenario matched: roles are filled by position from the unmodified map, in the
            // order InnerMap enumerates its keys. With two keys A and B, primary is A and both
            // antigen and secondary are B; with one key, all three are A.
            if (map.InnerMap.Count > 0)
            {
                var primaryAntibody = map.InnerMap.Keys.ElementAt(0);
                var antigen = map.InnerMap.Count > 1 ? map.InnerMap.Keys.ElementAt(1) : primaryAntibody;
                // Key position 1 feeds the antigen and position 2 the secondary antibody, while
                // DefaultInjections below takes primary, secondary, antigen in that order.
                var secondaryAntibody = map.InnerMap.Count > 2 ? map.InnerMap.Keys.ElementAt(2) : antigen;

                return new DefaultInjections(
                    DefaultInjection.Create(primaryAntibody),
                    DefaultInjection.Create(secondaryAntibody),
                    DefaultInjection.Create(antigen));
            }

            // Reached only for an empty map; First throws if GetResponseInjections yields nothing.
            var injection = map.GetResponseInjections(VariablesType.None).First();

            return new DefaultInjections(
                DefaultInjection.Create(injection),
                DefaultInjection.Create(injection),
                DefaultInjection.Create(injection));
        }

        #endregion


        #region Static Methods

        /// <summary>
        /// Returns null when the map holds no capture. Constant captures take precedence over
        /// variable ones: among constants the largest key by the key's own ordering is taken,
        /// otherwise the variable capture with the highest Index. E.g. captures 0 variable, 1
        /// constant, 2 variable give capture 1; with all three variable, capture 2.
        /// </summary>
        private static InjectionKey GetMultiCaptureInjectToUseForMatching(InjectionMap map)
        {
            var capturesFiltered = map.InnerMap.Where(kv => kv.Key.VariablesType.Equals(VariablesType.Capture)).ToList();

            if (!capturesFiltered.Any())
            {
                return null;
            }

            var constantCapturesFiltered = capturesFiltered.Where(kv => kv.Value.Equals(ConstantOrVariable.Constant)).ToList();

            if (!constantCapturesFiltered.Any())
            {
                return capturesFiltered.OrderByDescending(kv => kv.Key.Index).First().Key;
            }

            var result = constantCapturesFiltered.OrderByDescending(kv => kv.Key).First();

            return result.Key;
        }

        private static InjectionMap CreateMapWithExtractedCaptureForMatch(InjectionMap map, InjectionKey captureInjectToUseForMatching)
        {
            if (captureInjectToUseForMatching == null)
            {
                return map;
            }

            // Every capture entry is dropped here, so the chosen capture, re-keyed to index 0 with
            // its original constant or variable value, is the only capture in the new map.
            var dictionary = map.InnerMap.Where(kv => !kv.Key.VariablesType.Equals(VariablesType.Capture)).ToList();
            var constantOrVariable = map.InnerMap.First(kv => kv.Key.Equals(captureInjectToUseForMatching)).Value;
            var captureInjectToUseForMatchingWithIndex0 = new InjectionKey(captureInjectToUseForMatching.VariablesType, 0);
            var pair = new KeyValuePair<InjectionKey, ConstantOrVariable>(captureInjectToUseForMatchingWithIndex0, constantOrVariable);

            dictionary.Add(pair);

            return new InjectionMap(dictionary.ToDictionary(kv => kv.Key, kv => kv.Value));
        }

        private static Defaults UpdateDefaultsWithUsedCaptureIndex(Defaults defaults, InjectionKey captureInjectToUseForMatching)
        {
            if (captureInjectToUseForMatching == null)
            {
                return defaults;
            }

            // Primary antibody and antigen are rewritten only when they are of capture type; the
            // secondary antibody is kept as the scenario gave it.
            var primaryAntibody = defaults.PrimaryAntibody.DefaultsType == DefaultsType.Capture
                ? new DefaultsTypeAndIndex(DefaultsType.Capture, captureInjectToUseForMatching.Index)
                : defaults.PrimaryAntibody;

            var antigen = defaults.Antigen.DefaultsType == DefaultsType.Capture
                ? new DefaultsTypeAndIndex(DefaultsType.Capture, captureInjectToUseForMatching.Index)
                : defaults.Antigen;

            return new Defaults(primaryAntibody, defaults.SecondaryAntibody, antigen);
        }

        /// <summary>
        /// Walks SimilarInjections.TypesSimilarToAnalyte in order. A type present at index 0
        /// records itself and that value as first; a type also present at index 1 supplies second
        /// and ends the search. A type present only at index 0 does not end the search, so a later
        /// type found at index 0 replaces it.
        /// </summary>
        private static CombinationAndAnalyteOrSimilar GetCombinationAndAnalyteOrSimilar(InjectionMap map)
        {
            var analyteOrSimilar = VariablesType.None;
            var analyteOrSimilarFirst = ConstantOrVariable.None;
            var analyteOrSimilarSecond = ConstantOrVariable.None;

            foreach (var typeToCheck in SimilarInjections.TypesSimilarToAnalyte)
            {
                var constantOrVariable = map.GetConstantOrVariableIndex0(typeToCheck);

                if (!Equals(constantOrVariable, ConstantOrVariable.None))
                {
                    analyteOrSimilar = typeToCheck;
                    analyteOrSimilarFirst = constantOrVariable;
                }

                // Ligand ends the search as soon as it is found at index 0 and uses that index-0
                // value for both first and second.
                if (analyteOrSimilar == VariablesType.Ligand)
                {
                    constantOrVariable = map.GetConstantOrVariableIndex0(VariablesType.Ligand);
                    analyteOrSimilarSecond = constantOrVariable;

                    break;
                }

                constantOrVariable = map.GetConstantOrVariableIndex1(typeToCheck);

                if (!Equals(constantOrVariable, ConstantOrVariable.None))
                {
                    analyteOrSimilar = typeToCheck;
                    analyteOrSimilarSecond = constantOrVariable;

                    break;
                }
            }

            // The capture part comes from index 0, which after
            // CreateMapWithExtractedCaptureForMatch is the chosen capture; parts never found stay
            // ConstantOrVariable.None.
            var combination = new Combination(map.GetConstantOrVariableIndex0(VariablesType.Capture), analyteOrSimilarFirst,
                analyteOrSimilarSecond);

            return new CombinationAndAnalyteOrSimilar(combination, analyteOrSimilar);
        }


        #endregion
    }
}
