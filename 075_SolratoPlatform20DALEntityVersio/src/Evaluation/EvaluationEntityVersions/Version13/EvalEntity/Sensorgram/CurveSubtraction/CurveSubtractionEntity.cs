using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.BlankSubtraction;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Sensorgram.CurveSubtraction
{
  /// <summary>
  /// Stores information about the settings for curve subtractions.
  /// </summary>
  public class CurveSubtractionEntity
  {
    /// <summary>
    /// Constructor.
    /// </summary>
    public CurveSubtractionEntity()
    {
      // A newly created entity starts with no curve subtraction unless the mode is set explicitly.
      this.CurveSubtractionMode = CurveSubtractionModeDal.NoSubtraction;
    }

    /// <summary>
    /// Curve subtraction mode (other than blank). 
    /// </summary>
    public CurveSubtractionModeDal CurveSubtractionMode { get; set; }

    /// <summary>
    /// True if the chart tab is selected.
    /// </summary>
    public bool IsSelected { get; set; }

    /// <summary>
    /// Blank subtraction settings.
    /// </summary>
    public BlankSubtractionSettingsEntity BlankSubtractionSettingsEntity { get; set; }

    /// <summary>
    /// Stores information concerning the cycle subtraction.
    /// </summary>
    public CycleSubtractionEntity CycleSubtractionEntity { get; set; }
  }
}
