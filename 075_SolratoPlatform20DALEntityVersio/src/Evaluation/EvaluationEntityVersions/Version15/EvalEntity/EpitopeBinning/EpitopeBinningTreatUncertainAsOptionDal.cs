namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EpitopeBinning
{
  /// <summary>
  /// Enumerates the options of the “Treat uncertain as” box in the Epitope Binning Table
  /// </summary>
  public enum EpitopeBinningTreatUncertainAsOptionDal
  {
    /// <summary>
    /// Displays as uncertain
    /// </summary>
    Uncertain,

    /// <summary>
    /// Displays as blocking
    /// </summary>
    Blocking,

    /// <summary>
    /// Displays as non-blocking
    /// </summary>
    NonBlocking
  }
}
