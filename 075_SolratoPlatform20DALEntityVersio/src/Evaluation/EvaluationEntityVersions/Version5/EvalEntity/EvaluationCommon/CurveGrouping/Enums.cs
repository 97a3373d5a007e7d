/*
 * Defines curve grouping options: the property curves are grouped by, the injection role used for
 * grouping, the thumbnail scale mode and the thumbnail size.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.CurveGrouping
{
    /// <summary>
    /// AllCurvesGroupingChoice at 0 is the default. Only Run, CurveType and FlowCell share their
    /// numbers with the filter sections; for example, CycleGroupingChoice is 9 but
    /// CycleFilterSection is 2.
    /// </summary>
    public enum GroupingChoiceType
    {
        AllCurvesGroupingChoice = 0,
        RunGroupingChoice = 1,
        AnalysisStepPurposeGroupingChoice = 2,
        AnalysisStepNameGroupingChoice = 3,
        TemperatureGroupingChoice = 4,
        CurveTypeGroupingChoice = 5,
        FlowCellGroupingChoice = 6,
        ChannelGroupingChoice = 7,
        ChannelByChannelGroupingChoice = 8,
        CycleGroupingChoice = 9,
        ImmobilizedLigandGroupingChoice = 10,
        SolutionGroupingChoice = 11,
        ConcentrationGroupingChoice = 12,
        ContactTimeGroupingChoice = 13,
        DissociationTimeGroupingChoice = 14,
        FlowRateGroupingChoice = 15,
        MolecularWeightGroupingChoice = 16,
        LigandGroupingChoice = 17,
        ControlTypeGroupingChoice = 18,
        AbaFlankingSolutionGroupingChoice = 19,
        AbaPreAnalyteContactTimeGroupingChoice = 20,
        UserDefinedVariableGroupingChoice = 21,
    }

    public enum InjectionGroupingType
    {
        VariableInjection = 0,
        ResponseInjection = 1,
    }

    /// <summary>
    /// Individual at 0 is the default scale mode.
    /// </summary>
    public enum ScaleModeDal
    {
        Individual = 0,
        Same = 1,
        Manual = 2,
    }

    public enum ThumbnailSizeDal
    {
        Standard = 0,
        Small = 1,
        Detailed = 2,
    }
}
