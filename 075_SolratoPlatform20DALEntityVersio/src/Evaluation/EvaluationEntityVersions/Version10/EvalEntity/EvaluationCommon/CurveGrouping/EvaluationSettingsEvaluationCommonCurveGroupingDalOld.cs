/*
 * Enums for curve grouping settings: the property curves are grouped by, which injection a
 * grouping refers to, how axis scales are shared across groups, and thumbnail size.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.CurveGrouping
{
    /// <summary>
    /// One choice per groupable curve property, 25 in all, numbered 0 to 24.
    /// AllCurvesGroupingChoice is 0, so an unset value reads as that choice.
    /// </summary>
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
        DilutionGroupingChoice
    }

    public enum InjectionGroupingType
    {
        VariableInjection,
        ResponseInjection
    }

    /// <summary>
    /// Individual is 0 and the default, and Manual is 2.
    /// </summary>
    public enum ScaleModeDal
    {
        Individual,
        Same,
        Manual
    }

    /// <summary>
    /// Standard is 0 and the default, ahead of Small and Detailed.
    /// </summary>
    public enum ThumbnailSizeDal
    {
        Standard,
        Small,
        Detailed
    }
}
