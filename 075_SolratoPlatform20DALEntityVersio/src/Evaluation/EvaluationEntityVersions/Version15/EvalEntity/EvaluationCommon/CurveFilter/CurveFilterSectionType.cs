namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveFilter
{
  /// <summary>
  /// Defines the filtering choice types that shall be available for filters
  /// </summary>
  public enum CurveFilterSectionType
  {
    /// <summary>
    /// Defines a filter on run IDs.
    /// </summary>
    RunFilterSection,

    /// <summary>
    /// Defines a filter on channel.
    /// </summary>
    ChannelFilterSection,

    /// <summary>
    /// Defines a filter on cycle IDs.
    /// </summary>
    CycleFilterSection,

    /// <summary>
    /// Defines a filter on AnalysisStepPurposeChoices.
    /// </summary>
    AnalysisStepPurposeFilterSection,

    /// <summary>
    /// Defines a filter on AnalysisStepName.
    /// </summary>
    AnalysisStepNameFilterSection,
    /// <summary>
    /// Defines a filter on curve type. Members are stored by position, so new sections go at the
    /// end and none are reordered.
    /// </summary>
    CurveTypeFilterSection,
    FlowCellFilterSection,
    /// <summary>
    /// Defines a filter on temperature.
    /// </summary>
    TemperatureFilterSection,
    ImmobilizedLigandFilterSection,
    ControlTypeFilterSection,
    SolutionFilterSection,
    /// <summary>
    /// Defines a filter on concentration.
    /// </summary>
    ConcentrationFilterSection,
    ContactTimeFilterSection,
    DissociationTimeFilterSection,
    FlowRateFilterSection,
    MolecularWeightFilterSection,
    LigandFilterSection,
    /// <summary>
    /// Defines a filter on the flanking solution of an Aba injection.
    /// </summary>
    AbaFlankingSolutionFilterSection,
    AbaPreAnalyteContactTimeFilterSection,
    UserDefinedVariableFilterSection,
    MixSolutionFilterSection,
    MixFractionFilterSection,
    DilutionFilterSection,
    /// <summary>
    /// The A and B sections filter on the matching subinjection of an Aba injection.
    /// </summary>
    SolutionAFilterSection,
    ConcentrationAFilterSection,
    MolecularWeightAFilterSection,
    ContactTimeAFilterSection,
    ControlTypeAFilterSection,
    ControlTypeBFilterSection,
    ContactTimeBFilterSection,
    SolutionBFilterSection,
    ConcentrationBFilterSection,
    MolecularWeightBFilterSection
  }
}
