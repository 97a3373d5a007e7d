/*
 * Choices for grouping curves. One choice puts all curves in a single group, and the others group
 * by a single run, channel, injection or user-defined attribute.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.CurveGrouping
{
    public enum GroupingChoiceType
    {
        /// <summary>
        /// AllCurvesGroupingChoice is value 0 and is the default. Members run up to
        /// MixFractionGroupingChoice at 23, so inserting a member renumbers every member after it.
        /// </summary>
        AllCurvesGroupingChoice,
        RunGroupingChoice,
        AnalysisStepPurposeGroupingChoice,
        AnalysisStepNameGroupingChoice,
        TemperatureGroupingChoice,
        CurveTypeGroupingChoice,
        FlowCellGroupingChoice,
        ChannelGroupingChoice,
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
        MixFractionGroupingChoice
    }
}
