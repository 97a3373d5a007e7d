/*
 * Twenty-two curve grouping choices, implicitly valued 0 to 21; an unset field reads as
 * AllCurvesGroupingChoice.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.CurveGrouping
{
    public enum GroupingChoiceType
    {
        AllCurvesGroupingChoice,
        RunGroupingChoice,
        AnalysisStepPurposeGroupingChoice,
        AnalysisStepNameGroupingChoice,
        TemperatureGroupingChoice,
        CurveTypeGroupingChoice,
        FlowCellGroupingChoice,
        ChannelGroupingChoice,
        /// <summary>
        /// ChannelByChannelGroupingChoice is 8 and ChannelGroupingChoice is 7; they are distinct
        /// values, so an equality check on one does not match the other.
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
        /// <summary>
        /// UserDefinedVariableGroupingChoice is last at 21; new members appended after it leave
        /// earlier numbers unchanged.
        /// </summary>
        UserDefinedVariableGroupingChoice,
    }
}
