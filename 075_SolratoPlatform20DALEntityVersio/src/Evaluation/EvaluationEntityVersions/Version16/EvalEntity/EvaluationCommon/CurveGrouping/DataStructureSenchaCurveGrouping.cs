/*
 * Defines how curves are grouped into charts: the property that forms groups, which injection role
 * a group follows, whether axis scales are individual, the same or manual, and the thumbnail size.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveGrouping
{
    /// <summary>
    /// 33 of the 35 members share a stem with a CurveFilterSectionType member, but not a number:
    /// AllCurvesGroupingChoice takes 0, so RunGroupingChoice is 1 while RunFilterSection is 0, and
    /// the two convert only by name.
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

    public enum InjectionGroupingType
    {
        VariableInjection,
        ResponseInjection,
        PrimaryAntibodyInjection,
        SecondaryAntibodyInjection,
        AntigenInjection
    }

    public enum ScaleModeDal
    {
        Individual,
        Same,
        Manual
    }

    /// <summary>
    /// The explicit numbers equal what declaration order would give; Standard, as 0, is also the
    /// value of an unset field.
    /// </summary>
    public enum ThumbnailSizeDal
    {
        Standard = 0,
        Small = 1,
        Detailed = 2
    }
}
