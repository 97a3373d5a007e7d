namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Settings
{
  /// <summary>
  /// Indicates how kinetic groupings should be "piled" on each other
  /// </summary>
  public enum KineticGroupingModeDal
  {
    /// <summary>
    /// Should be "piled" on top of each other
    /// </summary>
    Serial,

    /// <summary>
    /// Should be displayed next to each other
    /// </summary>
    Parallel
  }
}
