/*
 * Lists the curve properties that curves can be grouped by. Members are numbered implicitly from 0
 * in declaration order, so inserting or reordering members shifts the stored numbers.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveGrouping
{
  /// <summary>
  /// Defines the grouping choice types that shall be available for grouping
  /// </summary>
  public enum GroupingChoiceType
  {
    /// <summary>
    /// Value 0, so an unset GroupingChoiceType field reads as AllCurvesGroupingChoice.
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
    MixFractionGroupingChoice,
    DilutionGroupingChoice,
    /// <summary>
    /// These A and B members have the same names and order as those in CurveFilterSectionType, but
    /// their numbers differ. For example, SolutionAGroupingChoice is 25 here, while
    /// SolutionAFilterSection is 23, so only the names line up between the two enums.
    /// </summary>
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
