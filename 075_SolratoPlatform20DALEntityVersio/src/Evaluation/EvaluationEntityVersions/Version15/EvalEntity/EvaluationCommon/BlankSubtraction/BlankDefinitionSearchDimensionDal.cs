namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.BlankSubtraction
{
  /// <summary>
  /// Defines the way blank candidates are searched for from cycles within a run
  /// </summary>
  public enum BlankDefinitionSearchDimensionDal
  {
    /// <summary>
    /// Search within a flow cell preceding/following the current curve
    /// </summary>
    WithinChannel,

    /// <summary>
    /// Search within all flow cells
    /// </summary>
    WithinCycle
  }
}
