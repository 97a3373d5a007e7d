/*
 * Maps grouping choices to curve filter sections through a fixed lookup table built once, when the
 * class is first used. Callers check a choice with the first method and then convert it with the
 * second. The table is only read after it is built, and both methods are visible only inside their
 * assembly. The static field initializer runs before any static method of the class can run, so
 * declaring the table after the methods has no effect on the lookups.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models
{
    /// <summary>
    /// The class is static, so it holds no per-instance state and the single table is shared by
    /// every caller. Lookups go by enum value, so the order of the pairs has no effect on results,
    /// and the A and B variants may be listed in any order.
    /// </summary>
    internal static class InjectionGroupingChoiceTypeToCurveFilterSectionTypeConverter
    {
        /// <summary>
        /// Returns false for any choice that has no pair in the table; callers use this to avoid
        /// the exception the converter throws for such a choice.
        /// </summary>
        internal static bool IsConvertableInjectionGroupingChoiceToCurveFilterSectionType(GroupingChoiceType groupingChoiceType)
        {
            return InjectionCurveFilterSectionTypeDictionary.ContainsKey(groupingChoiceType);
        }

        /// <summary>
        /// Uses the dictionary indexer, which throws KeyNotFoundException for a choice without a
        /// pair, so unchecked input must pass the check first. For example, CycleGroupingChoice
        /// returns CycleFilterSection. The lookup is hash based, so its cost does not grow with the
        /// number of pairs.
        /// </summary>
        internal static CurveFilterSectionType ConvertInjectionGroupingChoiceToCurveFilterSectionType(GroupingChoiceType groupingChoiceType)
        {
            return InjectionCurveFilterSectionTypeDictionary[groupingChoiceType];
        }

        /// <summary>
        /// Each grouping choice maps to the filter section of the same name. The keys must stay
        /// unique, since a collection initializer calls Add and a duplicate key throws when the type
        /// is first used.
        /// </summary>
        private static readonly Dictionary<GroupingChoiceType, CurveFilterSectionType> InjectionCurveFilterSectionTypeDictionary = new()
        {
            { GroupingChoiceType.RunGroupingChoice, CurveFilterSectionType.RunFilterSection },
            { GroupingChoiceType.AnalysisStepPurposeGroupingChoice, CurveFilterSectionType.AnalysisStepPurposeFilterSection },
            { GroupingChoiceType.AnalysisStepNameGroupingChoice, CurveFilterSectionType.AnalysisStepNameFilterSection },
            { GroupingChoiceType.TemperatureGroupingChoice, CurveFilterSectionType.TemperatureFilterSection },
            { GroupingChoiceType.CurveTypeGroupingChoice, CurveFilterSectionType.CurveTypeFilterSection },
            { GroupingChoiceType.FlowCellGroupingChoice, CurveFilterSectionType.FlowCellFilterSection },
            { GroupingChoiceType.ChannelGroupingChoice, CurveFilterSectionType.ChannelFilterSection },
            { GroupingChoiceType.CycleGroupingChoice, CurveFilterSectionType.CycleFilterSection },
            { GroupingChoiceType.ImmobilizedLigandGroupingChoice, CurveFilterSectionType.ImmobilizedLigandFilterSection },
            { GroupingChoiceType.SolutionGroupingChoice, CurveFilterSectionType.SolutionFilterSection },
            { GroupingChoiceType.ConcentrationGroupingChoice, CurveFilterSectionType.ConcentrationFilterSection },
            { GroupingChoiceType.ContactTimeGroupingChoice, CurveFilterSectionType.ContactTimeFilterSection },
            { GroupingChoiceType.DissociationTimeGroupingChoice, CurveFilterSectionType.DissociationTimeFilterSection },
            { GroupingChoiceType.FlowRateGroupingChoice, CurveFilterSectionType.FlowRateFilterSection },
            { GroupingChoiceType.MolecularWeightGroupingChoice, CurveFilterSectionType.MolecularWeightFilterSection },
            { GroupingChoiceType.LigandGroupingChoice, CurveFilterSectionType.LigandFilterSection },
            { GroupingChoiceType.ControlTypeGroupingChoice, CurveFilterSectionType.ControlTypeFilterSection },
            { GroupingChoiceType.AbaFlankingSolutionGroupingChoice, CurveFilterSectionType.AbaFlankingSolutionFilterSection },
            { GroupingChoiceType.AbaPreAnalyteContactTimeGroupingChoice, CurveFilterSectionType.AbaPreAnalyteContactTimeFilterSection },
            { GroupingChoiceType.UserDefinedVariableGroupingChoice, CurveFilterSectionType.UserDefinedVariableFilterSection },
            { GroupingChoiceType.MixSolutionGroupingChoice, CurveFilterSectionType.MixSolutionFilterSection },
            { GroupingChoiceType.MixFractionGroupingChoice, CurveFilterSectionType.MixFractionFilterSection },
            { GroupingChoiceType.DilutionGroupingChoice, CurveFilterSectionType.DilutionFilterSection },
            { GroupingChoiceType.SolutionAGroupingChoice, CurveFilterSectionType.SolutionAFilterSection },
            { GroupingChoiceType.ConcentrationAGroupingChoice, CurveFilterSectionType.ConcentrationAFilterSection },
            { GroupingChoiceType.MolecularWeightAGroupingChoice, CurveFilterSectionType.MolecularWeightAFilterSection },
            { GroupingChoiceType.ContactTimeAGroupingChoice, CurveFilterSectionType.ContactTimeAFilterSection },
            { GroupingChoiceType.ControlTypeAGroupingChoice, CurveFilterSectionType.ControlTypeAFilterSection },
            { GroupingChoiceType.ControlTypeBGroupingChoice, CurveFilterSectionType.ControlTypeBFilterSection },
            { GroupingChoiceType.ContactTimeBGroupingChoice, CurveFilterSectionType.ContactTimeBFilterSection },
            { GroupingChoiceType.SolutionBGroupingChoice, CurveFilterSectionType.SolutionBFilterSection },
            { GroupingChoiceType.ConcentrationBGroupingChoice, CurveFilterSectionType.ConcentrationBFilterSection },
            { GroupingChoiceType.MolecularWeightBGroupingChoice, CurveFilterSectionType.MolecularWeightBFilterSection },
        };
    }
}
