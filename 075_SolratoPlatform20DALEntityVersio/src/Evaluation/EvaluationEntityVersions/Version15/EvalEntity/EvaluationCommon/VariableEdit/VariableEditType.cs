namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.VariableEdit
{
  /// <summary>
  /// Types of variables that can be edited.
  /// </summary>
  public enum VariableEditType
  {
    /// <summary>
    /// Editing a solution.
    /// </summary>
    Solution,

    /// <summary>
    /// Editing a concentration.
    /// </summary>
    Concentration,

    /// <summary>
    /// Editing a molecular weight.
    /// </summary>
    MolecularWeight,

    /// <summary>
    /// Editing a user defined variable.
    /// </summary>
    UserDefined,

    /// <summary>
    /// Editing an added user defined variable.
    /// </summary>
    AddedUserDefined,

    /// <summary>
    /// Editing a control type.
    /// </summary>
    ControlType,

    /// <summary>
    /// Editing a mix solution.
    /// </summary>
    MixSolution,

    /// <summary>
    /// Editing a dilution.
    /// </summary>
    Dilution
  }
}
