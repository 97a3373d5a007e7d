using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EpitopeBinning
{
  /// <summary>
  /// Specifies the available selection mirroring settings for epitope binning heat maps
  /// </summary>
  public enum EpitopeBinningHeatMapSelectionMirroringSetting
  {
    /// <summary>
    /// Selection is not mirrored
    /// </summary>
    NoMirroring,

    /// <summary>
    /// Selection is mirrored
    /// </summary>
    Mirrored
  }
}
