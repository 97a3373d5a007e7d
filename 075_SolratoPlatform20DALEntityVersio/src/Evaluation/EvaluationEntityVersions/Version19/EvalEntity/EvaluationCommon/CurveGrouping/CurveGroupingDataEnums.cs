/*
 * Holds four enums for curve grouping and chart layout: the property that splits curves into
 * groups, the injection a grouping keys on, how axis scales are shared, and thumbnail size. None
 * has explicit values, so each member's integer is its declaration index. Appending at the end
 * keeps stored numbers stable, but inserting in the middle renumbers every member after it.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveGrouping
{
    /// <summary>
    /// This enum defines the different sections of the curve grouping. We are using this enum to identify the grouping section
    /// which the currently selected curve grouping generator belongs to
    /// </summary> 
    public enum GroupingChoiceType
    {
        /// <summary>
        /// AllCurvesGroupingChoice is 0, so it is the value of an unset field of this type.
        /// </summary>
        AllCurvesGroupingChoice,
        RunGroupingChoice,
        AnalysisStepPurposeGroupingChoice,
        AnalysisStepNameGroupingChoice,
        TemperatureGroupingChoice,
        CurveTypeGroupingChoice,
        FlowCellGroupingChoice,
        /// <summary>
        /// Member order differs from CurveFilterSectionType: ChannelGroupingChoice is 7 here, while
        /// ChannelFilterSection is 1 there. Casting an integer from one enum to the other therefore
        /// pairs unrelated entries, so match them by name.
        /// </summary>
        ChannelGroupingChoice,
        /// <summary>
        /// ChannelByChannelGroupingChoice takes 8, which puts CycleGroupingChoice at 9.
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
        MolecularWeightBGroupingChoice,
        CurveNameGroupingChoice,
        CurveType2GroupingChoice,
        /// <summary>
        /// The Poly members run A to E for each property, from ConcentrationPolyAGroupingChoice at
        /// 37 to SolutionPolyEGroupingChoice at 61.
        /// </summary>
        ConcentrationPolyAGroupingChoice,
        ConcentrationPolyBGroupingChoice,
        ConcentrationPolyCGroupingChoice,
        ConcentrationPolyDGroupingChoice,
        ConcentrationPolyEGroupingChoice,
        ContactTimePolyAGroupingChoice,
        ContactTimePolyBGroupingChoice,
        ContactTimePolyCGroupingChoice,
        ContactTimePolyDGroupingChoice,
        ContactTimePolyEGroupingChoice,
        ControlTypePolyAGroupingChoice,
        ControlTypePolyBGroupingChoice,
        ControlTypePolyCGroupingChoice,
        ControlTypePolyDGroupingChoice,
        ControlTypePolyEGroupingChoice,
        MolecularWeightPolyAGroupingChoice,
        MolecularWeightPolyBGroupingChoice,
        MolecularWeightPolyCGroupingChoice,
        MolecularWeightPolyDGroupingChoice,
        MolecularWeightPolyEGroupingChoice,
        SolutionPolyAGroupingChoice,
        SolutionPolyBGroupingChoice,
        SolutionPolyCGroupingChoice,
        SolutionPolyDGroupingChoice,
        SolutionPolyEGroupingChoice
    }

    /// <summary>
    /// Names the injection role a grouping looks at, from VariableInjection at 0 to
    /// AntigenInjection at 4.
    /// </summary>
    public enum InjectionGroupingType
    {
        VariableInjection,
        ResponseInjection,
        PrimaryAntibodyInjection,
        SecondaryAntibodyInjection,
        AntigenInjection
    }

    /// <summary>
    /// Individual is 0 and therefore the default; Same is 1 and Manual is 2.
    /// </summary>
    public enum ScaleModeDal
    {
        Individual,
        Same,
        Manual
    }

    public enum ThumbnailSizeDal
    {
        Standard,
        Small,
        Detailed,
    }
}
