namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Table
{
  /// <summary>
  /// General Variable Types
  /// </summary>
  public enum GeneralVariableTypeDal
  {
    /// <summary>
    /// The General Variable is CurveId
    /// </summary>
    CurveId,

    /// <summary>
    /// The General Variable is RunNumber
    /// </summary>
    RunNumber,

    /// <summary>
    /// The General Variable is CycleId
    /// </summary>
    CycleId,

    /// <summary>
    /// The General Variable is AnalysisStepPurpose
    /// </summary>
    AnalysisStepPurpose,

    /// <summary>
    /// The General Variable is AnalysisStepName
    /// </summary>
    AnalysisStepName,

    /// <summary>
    /// The General Variable is Channel
    /// </summary>
    Channel,

    /// <summary>
    /// The General Variable is FlowCell
    /// </summary>
    FlowCell,

    /// <summary>
    /// The General Variable is Type
    /// </summary>
    Type,

    /// <summary>
    /// The General Variable is Temperature
    /// </summary>
    Temperature,

    /// <summary>
    /// The General Variable is Excluded
    /// </summary>
    Excluded,

    /// <summary>
    /// The General Variable is Markers
    /// </summary>
    Markers,

    /// <summary>
    /// The General Variable is ImmobilizedLigand
    /// </summary>
    ImmobilizedLigand,

    /// <summary>
    /// The General Variable is ImmobilizedLigandLevel
    /// </summary>
    ImmobilizedLigandLevel,

    /// <summary>
    /// The General Variable is ImmobilizedLigandMolecularWeight
    /// </summary>
    ImmobilizedLigandMolecularWeight
  }
}
