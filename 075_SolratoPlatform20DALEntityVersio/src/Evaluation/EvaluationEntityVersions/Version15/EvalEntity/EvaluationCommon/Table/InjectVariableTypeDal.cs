namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Table
{
  /// <summary>
  /// Inject Variable Types
  /// </summary>
  public enum InjectVariableTypeDal
  {
    /// <summary>
    /// The inject variable type is Solution
    /// </summary>
    Solution,

    /// <summary>
    /// The inject variable type is Concentration
    /// </summary>
    Concentration,

    /// <summary>
    /// The inject variable type is InjectionType
    /// </summary>
    InjectionType,

    /// <summary>
    /// The inject variable type is ControlType
    /// </summary>
    ControlType,

    /// <summary>
    /// The inject variable type is MolecularWeight
    /// </summary>
    MolecularWeight,

    /// <summary>
    /// The inject variable type is ContactTime
    /// </summary>
    ContactTime,

    /// <summary>
    /// The inject variable type is DissociationTime
    /// </summary>
    DissociationTime,

    /// <summary>
    /// The inject variable type is PreAnalyteSolution
    /// </summary>
    PreAnalyteSolution,

    /// <summary>
    /// The inject variable type is PreAnalyteContactTime
    /// </summary>
    PreAnalyteContactTime,

    /// <summary>
    /// The inject variable type is SckConcentration
    /// </summary>
    SckConcentration,

    /// <summary>
    /// The inject variable type is MixSolution
    /// </summary>
    MixSolution,

    /// <summary>
    /// The inject variable type is MixRatio
    /// </summary>
    MixRatio,

    /// <summary>
    /// The inject variable type is FlowRate
    /// </summary>
    FlowRate,

    /// <summary>
    /// The inject variable type is Dilution
    /// </summary>
    Dilution,

    /// <summary>
    /// The inject variable type is SolutionA
    /// </summary>
    SolutionA,

    /// <summary>
    /// The inject variable type is ConcentrationA
    /// </summary>
    ConcentrationA,

    /// <summary>
    /// The inject variable type is MolecularWeightA
    /// </summary>
    MolecularWeightA,

    /// <summary>
    /// The inject variable type is ContactTimeA
    /// </summary>
    ContactTimeA,

    /// <summary>
    /// The inject variable type is ControlTypeA
    /// </summary>
    ControlTypeA,

    /// <summary>
    /// The inject variable type is ControlTypeB
    /// </summary>
    ControlTypeB,

    /// <summary>
    /// The inject variable type is SolutionB
    /// </summary>
    SolutionB,

    /// <summary>
    /// The inject variable type is ConcentrationB
    /// </summary>
    ConcentrationB,

    /// <summary>
    /// The inject variable type is MolecularWeightB
    /// </summary>
    MolecularWeightB,

    /// <summary>
    /// The inject variable type is ContactTimeB
    /// </summary>
    ContactTimeB,

    /// <summary>
    /// The inject variable type is Position
    /// </summary>
    Position,

    /// <summary>
    /// The inject variable type is PlateIdentity
    /// </summary>
    PlateIdentity,

    /// <summary>
    /// The inject variable type is FlankingPosition
    /// </summary>
    FlankingPosition,

    /// <summary>
    /// The inject variable type is FlankingPlateIdentity
    /// </summary>
    FlankingPlateIdentity,

    /// <summary>
    /// The inject variable type is PositionA
    /// </summary>
    PositionA,

    /// <summary>
    /// The inject variable type is PlateIdentityA
    /// </summary>
    PlateIdentityA,

    /// <summary>
    /// The inject variable type is PositionB
    /// </summary>
    PositionB,

    /// <summary>
    /// The inject variable type is PlateIdentityB
    /// </summary>
    PlateIdentityB
  }
}
