namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.FitModels
{
  /// <summary>
  /// Available values for when Expression choice type is MapParameterTo.
  /// </summary>
  public enum MapParameterTo
  {
    /// <summary>
    /// MapParameterTo.None
    /// </summary>
    None,

    /// <summary>
    /// MapParameterTo.InjectionStartTime
    /// </summary>
    InjectionStartTime,

    /// <summary>
    /// MapParameterTo.InjectionStopTime
    /// </summary>
    InjectionStopTime,

    /// <summary>
    /// MapParameterTo.TimeOfFirstPointAfterInjectionStop
    /// </summary>
    TimeOfFirstPointAfterInjectionStop,

    /// <summary>
    /// MapParameterTo.YMaxAfterInjectionStop
    /// </summary>
    YMaxAfterInjectionStop,

    /// <summary>
    /// MapParameterTo.MolarConcentration
    /// </summary>
    MolarConcentration,

    /// <summary>
    /// MapParameterTo.MW
    /// </summary>
    MW,

    /// <summary>
    /// MapParameterTo.Flow
    /// </summary>
    Flow
  }
}
