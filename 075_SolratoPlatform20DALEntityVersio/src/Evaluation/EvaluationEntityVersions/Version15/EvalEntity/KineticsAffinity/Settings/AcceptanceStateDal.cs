namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Settings
{
  /// <summary>
  /// Available acceptance states
  /// </summary>
  public enum AcceptanceStateDal
  {
    /// <summary>
    /// State undecided
    /// </summary>
    Undecided,

    /// <summary>
    /// State accepted
    /// </summary>
    Accepted,

    /// <summary>
    /// State rejected
    /// </summary>
    Rejected
  }
}
