using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EpitopeBinning
{
  /// <summary>
  /// Specifies the available selection toggling settings for epitope binning heat maps
  /// </summary>
  public enum EpitopeBinningHeatMapSelectionToggleSetting
  {
    /// <summary>
    /// Selection toggling is not enabled
    /// </summary>
    NoToggle,

    /// <summary>
    /// Selection toggling is enabled
    /// </summary>
    Toggle
  }
}
