namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.FitModels
{
  /// <summary>
  /// Specifies the possible types of models.
  /// </summary>
  public enum ModelTypeDal
  {
    /// <summary>
    /// Expression type models.
    /// </summary>
    Expression,

    /// <summary>
    /// DLL type models.
    /// </summary>
    DLL,

    /// <summary>
    /// The ODE type of models. Not connected to a DLL or expression, defined using the old easy model editor
    /// </summary>
    ODE,

    /// <summary>
    /// the model uses RI as input
    /// </summary>
    RIODE
  }
}
