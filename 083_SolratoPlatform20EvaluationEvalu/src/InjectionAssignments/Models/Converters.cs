/*
 * Converts between the enums and models that identify an injection: defaults types, variables
 * types, and injection data model types paired with a named sub-injection. Dual is the only
 * injection type that splits into two variables types, DualA and DualB, chosen by sub-injection A
 * or B. Every other type maps one-to-one through a lookup table and carries sub-injection None.
 * ToJoined merges the sub-injections back together, so entries that share a type and index
 * collapse into a single entry with None.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Models
{
    internal static class Converters
    {
        /// <summary>
        /// AnalyteOrSimilar returns the caller's value unchanged. Other values go through the
        /// table, for example Capture gives Capture. Any value missing from the table throws
        /// KeyNotFoundException.
        /// </summary>
        public static VariablesType ToVariablesType(this DefaultsType defaultsType, VariablesType analyteOrSimilar)
        {
            return defaultsType == DefaultsType.AnalyteOrSimilar ? analyteOrSimilar : DefaultsTypeToVariablesTypeMap[defaultsType];
        }

        /// <summary>
        /// The key's variables type supplies the injection type and sub-injection, while the index
        /// is copied through. For example, DualB with index 2 becomes (Dual, 2, B).
        /// </summary>
        public static InjectionTypeAndIndexAndSubInjectionModel ToInjectionTypeAndIndexAndSubInjectionModel(this InjectionKey injectionKey)
        {
            var injectionTypeAndSubInjection = injectionKey.VariablesType.ToInjectionTypeAndSubInjection();
            return new InjectionTypeAndIndexAndSubInjectionModel(injectionTypeAndSubInjection.InjectionType, injectionKey.Index, injectionTypeAndSubInjection.NamedSubInjection);
        }

        /// <summary>
        /// The Dual cases are handled before the table lookup because the table has no DualA or
        /// DualB entries. Any other type missing from the table throws KeyNotFoundException.
        /// </summary>
        public static InjectionTypeAndSubInjection ToInjectionTypeAndSubInjection(this VariablesType variablesType)
        {
            switch (variablesType)
            {
                case VariablesType.DualA: return new InjectionTypeAndSubInjection(InjectionDataModelType.Dual, NamedSubInjectionType.A);
                case VariablesType.DualB: return new InjectionTypeAndSubInjection(InjectionDataModelType.Dual, NamedSubInjectionType.B);
                default: return new InjectionTypeAndSubInjection(VariablesToInjectionMap[variablesType], NamedSubInjectionType.None);
            }
        }

        /// <summary>
        /// This is the inverse of ToInjectionTypeAndSubInjection. A non-Dual type must come with
        /// None, otherwise it throws ArgumentException. Dual must come with A or B, so Dual with
        /// None throws.
        /// </summary>
        public static VariablesType ToVariablesType(this InjectionDataModelType injectionType, NamedSubInjectionType subInjection)
        {
            if (injectionType != InjectionDataModelType.Dual)
            {
                if (subInjection != NamedSubInjectionType.None)
                {
                    throw new ArgumentException("Invalid sub injection.", nameof(subInjection));
                }

                // Throws KeyNotFoundException for a type absent from the inverted table.
                return InjectionToVariablesMap[injectionType];
            }

            switch (subInjection)
            {
                case NamedSubInjectionType.A: return VariablesType.DualA;
                case NamedSubInjectionType.B: return VariablesType.DualB;
                default: throw new ArgumentException("Invalid sub injection.", nameof(subInjection));
            }
        }

        /// <summary>
        /// Groups by injection type and index, then emits one entry per group with sub-injection
        /// None. Dual/3/A and Dual/3/B become a single Dual/3/None if InjectionTypeAndIndexModel
        /// compares by value. GroupBy keeps groups in the order each key first appears.
        /// </summary>
        public static IReadOnlyCollection<InjectionTypeAndIndexAndSubInjectionModel> ToJoined(this IEnumerable<InjectionTypeAndIndexAndSubInjectionModel> models)
        {
            return models.GroupBy(m => m.ToJoinKey()).Select(g => g.Key.ToJoined()).ToList();
        }

        /// <summary>
        /// The grouping key drops the sub-injection, so the entries for A and B of one injection
        /// can fall into the same group.
        /// </summary>
        private static InjectionTypeAndIndexModel ToJoinKey(this InjectionTypeAndIndexAndSubInjectionModel model)
        {
            return new InjectionTypeAndIndexModel(model.InjectionType, model.Index);
        }

        private static InjectionTypeAndIndexAndSubInjectionModel ToJoined(this InjectionTypeAndIndexModel model)
        {
            return new InjectionTypeAndIndexAndSubInjectionModel(model.InjectionType, model.Index, NamedSubInjectionType.None);
        }

        /// <summary>
        /// Single-model form: copies the type and index and clears the sub-injection.
        /// </summary>
        public static InjectionTypeAndIndexAndSubInjectionModel ToJoined(this InjectionTypeAndIndexAndSubInjectionModel model)
        {
            return new InjectionTypeAndIndexAndSubInjectionModel(model.InjectionType, model.Index, NamedSubInjectionType.None);
        }

        /// <summary>
        /// AnalyteOrSimilar is deliberately absent because ToVariablesType resolves it from its
        /// argument before any lookup.
        /// </summary>
        private static readonly IReadOnlyDictionary<DefaultsType, VariablesType> DefaultsTypeToVariablesTypeMap = new Dictionary<DefaultsType, VariablesType>
        {
            {DefaultsType.None, VariablesType.None},
            {DefaultsType.Capture, VariablesType.Capture},
            {DefaultsType.Enhancement, VariablesType.Enhancement}
        };

        /// <summary>
        /// Every value here is distinct, which lets the table be inverted below without duplicate
        /// keys. Adding an entry that repeats an injection type would make ToDictionary throw
        /// during type initialization.
        /// </summary>
        private static readonly IReadOnlyDictionary<VariablesType, InjectionDataModelType> VariablesToInjectionMap = new Dictionary<VariablesType, InjectionDataModelType>
        {
            {VariablesType.None, InjectionDataModelType.None},
            {VariablesType.Capture, InjectionDataModelType.Capture},
            {VariablesType.Analyte, InjectionDataModelType.Analyte},
            {VariablesType.Enhancement, InjectionDataModelType.Enhancement},
            {VariablesType.Regeneration, InjectionDataModelType.Regeneration},
            {VariablesType.SingleCycleKinetics, InjectionDataModelType.SingleCycleKinetics},
            {VariablesType.SolventCorrectionClassic, InjectionDataModelType.SolventCorrectionClassic},
            {VariablesType.SolventCorrectionStepwise, InjectionDataModelType.SolventCorrectionStepwise},
            {VariablesType.Wash, InjectionDataModelType.Wash},
            {VariablesType.CarryOverControl, InjectionDataModelType.CarryOverControl},
            {VariablesType.General, InjectionDataModelType.General},
            {VariablesType.Aba, InjectionDataModelType.Aba},
            {VariablesType.Ligand, InjectionDataModelType.Ligand}
        };

        /// <summary>
        /// Static initializers run in textual order, so this line must stay below
        /// VariablesToInjectionMap. Otherwise the source is still null, ToDictionary throws
        /// ArgumentNullException, and the whole class fails with TypeInitializationException.
        /// </summary>
        private static readonly IReadOnlyDictionary<InjectionDataModelType, VariablesType> InjectionToVariablesMap = VariablesToInjectionMap.ToDictionary(p => p.Value, p => p.Key);
    }
}
