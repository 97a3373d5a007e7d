/*
 * Wraps a dictionary from InjectionKey to ConstantOrVariable and answers queries about it. The
 * list queries always return keys sorted by InjectionKey's ordering, and most of them add a
 * default key when the map lacks it. The point lookups return ConstantOrVariable.None for absent
 * keys.
 */
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Models
{
    public class InjectionMap
    {
        public IReadOnlyDictionary<InjectionKey, ConstantOrVariable> InnerMap { get; }

        public InjectionMap(IReadOnlyDictionary<InjectionKey, ConstantOrVariable> innerMap)
        {
            InnerMap = innerMap;
        }

        public IReadOnlyList<InjectionKey> GetResponseInjections(VariablesType variablesType)
        {
            // Takes every key, whether it is constant or variable.
            var result = InnerMap.Select(p => p.Key).ToList();
            var discoverF0 = new InjectionKey(variablesType, 0);
            // Contains relies on InjectionKey.Equals, so the index-0 key is added at most once.
            if (!result.Contains(discoverF0))
            {
                result.Add(discoverF0);
            }

            // OrderBy uses InjectionKey's IComparable implementation, so the result follows
            // injection order rather than dictionary order.
            return result.OrderBy(k => k).ToList();
        }

        public IReadOnlyList<InjectionKey> GetVariableInjections(VariablesType defaultVariableInjectionIndex0)
        {
            // Keeps only keys whose value is Variable. The index-0 key of the given type is then
            // added even if the map marks it constant or lacks it.
            var result = InnerMap.Where(p => p.Value == ConstantOrVariable.Variable).Select(p => p.Key).ToList();
            var discoverF0 = new InjectionKey(defaultVariableInjectionIndex0, 0);
            if (!result.Contains(discoverF0))
            {
                result.Add(discoverF0);
            }

            return result.OrderBy(k => k).ToList();
        }

        public IReadOnlyList<InjectionKey> GetAvailableInjections(VariablesType variablesType, int injectionIndex)
        {
            var result = InnerMap.Select(p => p.Key).ToList();
            // For None and Ligand the keys are returned unchanged; any other type adds the key for
            // the requested index when it is missing.
            switch (variablesType)
            {
                case VariablesType.None:
                    break;
                case VariablesType.Ligand:
                    break;
                default:
                    var discoverF0 = new InjectionKey(variablesType, injectionIndex);
                    if (!result.Contains(discoverF0))
                    {
                        result.Add(discoverF0);
                    }

                    break;
            }

            return result.OrderBy(k => k).ToList();
        }

        public ConstantOrVariable GetConstantOrVariableIndex0(VariablesType injectionType)
        {
            var injectionKey = new InjectionKey(injectionType, 0);
            // A missing key yields ConstantOrVariable.None rather than throwing.
            if (!InnerMap.TryGetValue(injectionKey, out var result))
            {
                return ConstantOrVariable.None;
            }

            return result;
        }

        public ConstantOrVariable GetConstantOrVariableIndex1(VariablesType injectionType)
        {
            var injectionKey = new InjectionKey(injectionType, 1);
            if (!InnerMap.TryGetValue(injectionKey, out var result))
            {
                return ConstantOrVariable.None;
            }

            return result;
        }

        /// <summary>
        /// False both when the index-0 entry is missing and when it is not Variable.
        /// </summary>
        public bool IsVariableIndex0(VariablesType injectionType)
        {
            return GetConstantOrVariableIndex0(injectionType) == ConstantOrVariable.Variable;
        }
    }
}
