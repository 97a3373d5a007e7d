namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Enums
{
  /// <summary>
  /// Types of concentration units that can be set on variables.
  /// Is also used for performing conversions between the different concentration unit types.
  /// </summary>
  public enum ConcentrationUnitTypeDal
  {
    /// <summary>
    /// No specific concentration unit was defined for the variable
    /// </summary>
    None,
    /// <summary>
    /// Concentration units follow None. Members are stored by position, so units must not be
    /// reordered, even though this list is not sorted by magnitude.
    /// </summary>
    uM,
    ug_per_ml,
    g_per_l,
    ng_per_ml,
    mM,
    nM,
    mg_per_ml,
    M,
    pM,
    pg_per_ml,

    /// <summary>
    /// Unit is a generic measure used for eg expressing results from enzymatic assays.
    /// The relationship between the number of units and the chemical amount is established by an appropriate standard.
    /// </summary>
    Unit,

    /// <summary>
    /// Percentage unit indicates percentage volume/volume.
    /// Used typically for describing the composition of a mixture, or when diluting samples.
    /// </summary>
    Percent
  }
}
