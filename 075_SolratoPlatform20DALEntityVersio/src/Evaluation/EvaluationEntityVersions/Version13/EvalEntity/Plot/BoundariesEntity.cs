using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.RankingCutOff;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot
{
  /// <summary>
  /// A boundaryolds entity with all the different boundaries.
  /// </summary>
  public class BoundariesEntity
  {
    /// <summary>
    /// The current selected boundaries mode.
    /// </summary>
    public BoundariesModeDal BoundariesMode { get; set; }

    /// <summary>
    /// A list of boundary values
    /// </summary>
    public List<BoundaryEntity> Boundaries { get; set; }

    /// <summary>
    /// A list of rankings.
    /// </summary>
    public List<RankingEntity> Rankings { get; set; }

    /// <summary>
    /// Index of the setting slope. 
    /// Needed to mark the scatter plots with suspicious curves.
    /// </summary>
    public int SlopeSettingIndex { get; set; }

    /// <summary>
    /// Index of the setting slow dissociation. 
    /// Needed to mark the scatter plots with suspicious curves.
    /// </summary>
    public int SlowDissociationSettingIndex { get; set; }

    /// <summary>
    /// Index of the setting R larger than Rmax. 
    /// Needed to mark the scatter plots with suspicious curves.
    /// </summary>
    public int RLargerThanRmaxSettingIndex { get; set; }
  }
}
