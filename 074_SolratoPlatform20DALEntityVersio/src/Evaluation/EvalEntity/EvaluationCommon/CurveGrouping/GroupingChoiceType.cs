/*
 * Lists curve grouping choices, from AllCurvesGroupingChoice at 0 through
 * MolecularWeightBGroupingChoice at 34. The order differs from CurveFilterSectionType, where for
 * example Temperature is 4 here and 7 there, so the two enums cannot be converted by casting their
 * numbers.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping
{
    public enum GroupingChoiceType
    {
        /// <summary>
        /// AllCurvesGroupingChoice is 0, so it is the default value of any field of this type.
        /// </summary>
        AllCurvesGroupingChoice,
        RunGroupingChoice,
        AnalysisStepPurposeGroupingChoice,
        AnalysisStepNameGroupingChoice,
        TemperatureGroupingChoice,
        CurveTypeGroupingChoice,
        FlowCellGroupingChoice,
        ChannelGroupingChoice,
        /// <summary>
        /// ChannelByChannelGroupingChoice, at 8, has no matching member among the curve filter
        /// sections.
        /// </summary>
        ChannelByChannelGroupingChoice,
        CycleGroupingChoice,
        ImmobilizedLigandGroupingChoice,
        SolutionGroupingChoice,
        ConcentrationGroupingChoice,
        ContactTimeGroupingChoice,
        DissociationTimeGroupingChoice,
        FlowRateGroupingChoice,
        MolecularWeightGroupingChoice,
        LigandGroupingChoice,
        ControlTypeGroupingChoice,
        AbaFlankingSolutionGroupingChoice,
        AbaPreAnalyteContactTimeGroupingChoice,
        UserDefinedVariableGroupingChoice,
        MixSolutionGroupingChoice,
        MixFractionGroupingChoice,
        DilutionGroupingChoice,
        SolutionAGroupingChoice,
        ConcentrationAGroupingChoice,
        MolecularWeightAGroupingChoice,
        ContactTimeAGroupingChoice,
        ControlTypeAGroupingChoice,
        ControlTypeBGroupingChoice,
        ContactTimeBGroupingChoice,
        SolutionBGroupingChoice,
        ConcentrationBGroupingChoice,
        MolecularWeightBGroupingChoice
    }
}
