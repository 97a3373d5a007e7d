/*
 * Converts between three forms of an injection reference: per-role default settings
 * (DefaultsTypeAndIndex), a VariablesType-keyed InjectionKey wrapped in a DefaultInjection, and
 * the data-model form of InjectionDataModelType, index and named sub-injection. ToDefaultInjection
 * resolves a setting into a DefaultInjection. ToEpitopeBinningAssignableInjection and
 * ToInjectionTypeAndIndexAndSubInjectionModel then split its VariablesType into type plus
 * sub-injection. ToVariablesType(InjectionDataModelType, NamedSubInjectionType) reverses that
 * split. The ToJoined overloads clear the sub-injection, so the A and B halves of a Dual injection
 * can be treated as one.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Models;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.InjectionAssignments
{
    internal static class Converters
    {
        /// <summary>
        /// Holds only None and Capture; AnalyteOrSimilar is resolved before any lookup, and any
        /// other DefaultsType reaching the lookup throws KeyNotFoundException.
        /// </summary>
        private static readonly IReadOnlyDictionary<DefaultsType, VariablesType> DefaultsTypeToVariablesTypeMap =
            new Dictionary<DefaultsType, VariablesType>
                {
                    { DefaultsType.None, VariablesType.None },
                    { DefaultsType.Capture, VariablesType.Capture },
                };

        /// <summary>
        /// DualA and DualB are absent on purpose: they map to Dual with a
        /// named sub-injection instead of the default one.
        /// </summary>
        private static readonly IReadOnlyDictionary<VariablesType, InjectionDataModelType> VariablesToInjectionMap =
            new Dictionary<VariablesType, InjectionDataModelType>
                {
                    { VariablesType.None, InjectionDataModelType.None },
                    { VariablesType.Capture, InjectionDataModelType.Capture },
                    { VariablesType.Analyte, InjectionDataModelType.Analyte },
                    { VariablesType.Enhancement, InjectionDataModelType.Enhancement },
                    { VariablesType.Regeneration, InjectionDataModelType.Regeneration },
                    { VariablesType.SingleCycleKinetics, InjectionDataModelType.SingleCycleKinetics },
                    { VariablesType.SolventCorrectionClassic, InjectionDataModelType.SolventCorrectionClassic },
                    { VariablesType.SolventCorrectionStepwise, InjectionDataModelType.SolventCorrectionStepwise },
                    { VariablesType.Wash, InjectionDataModelType.Wash },
                    { VariablesType.CarryOverControl, InjectionDataModelType.CarryOverControl },
                    { VariablesType.General, InjectionDataModelType.General },
                    { VariablesType.Aba, InjectionDataModelType.Aba },
                    { VariablesType.Ligand, InjectionDataModelType.Ligand },
                };

        /// <summary>
        /// Static initializers run in textual order, so this must stay below
        /// VariablesToInjectionMap or its source would still be null; ToDictionary succeeds because
        /// every value in that map is distinct.
        /// </summary>
        private static readonly IReadOnlyDictionary<InjectionDataModelType, VariablesType> InjectionToVariablesMap = VariablesToInjectionMap.ToDictionary(p => p.Value, p => p.Key);

        /// <summary>
        /// AnalyteOrSimilar takes the caller's type, so one setting can stand for whichever
        /// analyte-like type the experiment uses.
        /// </summary>
        private static VariablesType ToVariablesType(this DefaultsType defaultsType, VariablesType analyteOrSimilar) =>
            (defaultsType == DefaultsType.AnalyteOrSimilar) ? analyteOrSimilar : DefaultsTypeToVariablesTypeMap[defaultsType];

        /// <summary>
        /// ImmobilizedLigand and None are checked first and ignore Index; ImmobilizedLigand is
        /// absent from the lookup map and would otherwise throw.
        /// </summary>
        public static DefaultInjection ToDefaultInjection(this DefaultsTypeAndIndex defaultsTypeAndIndex, VariablesType analyteOrSimilar)
        {
            if (defaultsTypeAndIndex.DefaultsType == DefaultsType.ImmobilizedLigand)
                return DefaultInjection.CreateImmobilizedLigand();

            if (defaultsTypeAndIndex.DefaultsType == DefaultsType.None)
                return DefaultInjection.CreateNone();

            var type = defaultsTypeAndIndex.DefaultsType.ToVariablesType(analyteOrSimilar);
            var index = defaultsTypeAndIndex.Index;
            // Hack.
            if (type == VariablesType.DualA && index == 1)
            {
                // Because the map yields only None or Capture, DualA can come only from
                // analyteOrSimilar; so (AnalyteOrSimilar, 1) with DualA becomes key (DualB, 0),
                // while index 0 stays (DualA, 0) and index 2 stays (DualA, 2).
                type = VariablesType.DualB;
                index = 0;
            }

            return DefaultInjection.Create(new InjectionKey(type, index));
        }

        /// <summary>
        /// Keeps the key's index as is, so an immobilized-ligand default becomes (Ligand, -1, None)
        /// and a (DualB, 0) key becomes (Dual, 0, B).
        /// </summary>
        public static EpitopeBinningAssignableInjection ToEpitopeBinningAssignableInjection(this DefaultInjection defaultInjection, AssignableInjectionType assignableInjectionType)
        {
            var m = defaultInjection.InjectionKey.VariablesType.ToInjectionTypeAndSubInjection();
            var f = new InjectionTypeAndIndexAndSubInjectionModel(m.InjectionType, defaultInjection.InjectionKey.Index, m.NamedSubInjection);
            return new EpitopeBinningAssignableInjection(assignableInjectionType, f);
        }

        /// <summary>
        /// Same split as ToEpitopeBinningAssignableInjection, without the assignable-injection
        /// wrapper.
        /// </summary>
        public static InjectionTypeAndIndexAndSubInjectionModel ToInjectionTypeAndIndexAndSubInjectionModel(this InjectionKey injectionKey)
        {
            var m = injectionKey.VariablesType.ToInjectionTypeAndSubInjection();
            return new InjectionTypeAndIndexAndSubInjectionModel(m.InjectionType, injectionKey.Index, m.NamedSubInjection);
        }

        /// <summary>
        /// DualA and DualB share the Dual type and are told apart by the
        /// A or B sub-injection. Any other type gets no sub-injection.
        /// </summary>
        private static InjectionTypeAndSubInjection ToInjectionTypeAndSubInjection(this VariablesType variablesType)
        {
            switch (variablesType)
            {
                case VariablesType.DualB:
                    return new InjectionTypeAndSubInjection(InjectionDataModelType.Dual, NamedSubInjectionType.B);
                case VariablesType.DualA:
                    return new InjectionTypeAndSubInjection(InjectionDataModelType.Dual, NamedSubInjectionType.A);
                default:
                    // Any type other than DualA or DualB that is missing from
                    // VariablesToInjectionMap throws KeyNotFoundException here.
                    return new InjectionTypeAndSubInjection(VariablesToInjectionMap[variablesType], NamedSubInjectionType.None);
            }
        }

        /// <summary>
        /// This reverses ToInjectionTypeAndSubInjection. Dual needs an A or B
        /// sub-injection, and every other type needs None; any other pairing throws.
        /// </summary>
        public static VariablesType ToVariablesType(this InjectionDataModelType injectionType, NamedSubInjectionType subInjection)
        {
            if (injectionType == InjectionDataModelType.Dual)
            {
                switch (subInjection)
                {
                    case NamedSubInjectionType.B:
                        return VariablesType.DualB;
                    case NamedSubInjectionType.A:
                        return VariablesType.DualA;
                    default:
                        throw new System.ArgumentException("Invalid sub injection.", nameof(subInjection));
                }
            }

            // A non-Dual type missing from InjectionToVariablesMap throws KeyNotFoundException
            // rather than ArgumentException.
            if (subInjection == NamedSubInjectionType.None)
                return InjectionToVariablesMap[injectionType];

            throw new System.ArgumentException("Invalid sub injection.", nameof(subInjection));
        }

        /// <summary>
        /// Groups by (InjectionType, Index) and emits one entry per group with sub-injection None,
        /// in first-appearance order. If the key type compares by value, (Dual, 0, A) and (Dual, 0,
        /// B) collapse to a single (Dual, 0, None). Whether two keys match depends on
        /// InjectionTypeAndIndexModel's equality.
        /// </summary>
        public static IReadOnlyCollection<InjectionTypeAndIndexAndSubInjectionModel> ToJoined(this IEnumerable<InjectionTypeAndIndexAndSubInjectionModel> models) =>
            models.GroupBy(m => m.ToJoinKey()).Select(g => g.Key.ToJoined()).ToList();

        private static InjectionTypeAndIndexModel ToJoinKey(this InjectionTypeAndIndexAndSubInjectionModel model) =>
            new InjectionTypeAndIndexModel(model.InjectionType, model.Index);

        private static InjectionTypeAndIndexAndSubInjectionModel ToJoined(this InjectionTypeAndIndexModel model) =>
            new InjectionTypeAndIndexAndSubInjectionModel(model.InjectionType, model.Index, NamedSubInjectionType.None);

        /// <summary>
        /// Clears the sub-injection on one model only; unlike the collection overload, it merges
        /// nothing.
        /// </summary>
        public static InjectionTypeAndIndexAndSubInjectionModel ToJoined(this InjectionTypeAndIndexAndSubInjectionModel model) =>
            new InjectionTypeAndIndexAndSubInjectionModel(model.InjectionType, model.Index, NamedSubInjectionType.None);

        /// <summary>
        /// Keeps the AssignableInjectionType and joins only the type-and-index part.
        /// </summary>
        public static EpitopeBinningAssignableInjection ToJoined(this EpitopeBinningAssignableInjection model) =>
            new EpitopeBinningAssignableInjection(model.AssignableInjectionType, model.TypeAndIndexAndSubInjection.ToJoined());
    }
}
