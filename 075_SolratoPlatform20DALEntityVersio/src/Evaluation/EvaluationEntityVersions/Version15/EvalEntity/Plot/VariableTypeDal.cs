namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot
{
  /// <summary>
  /// Specifies the variable types available in plots
  /// </summary>
  public enum VariableTypeDal
  {
    /// <summary>
    /// Plot variable types. Members are stored by position, so new types go at the end.
    /// </summary>
    CurveId,
    RunNumber,
    CycleId,
    Ligand,
    AnalysisStepPurpose,
    InjectionType,
    ControlType,
    /// <summary>
    /// Metadata of the injection.
    /// </summary>
    InjectMetadata,
    Channel,
    Type,
    Solution,
    Concentration,
    Excluded,
    Markers
  }
}
