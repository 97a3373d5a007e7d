namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Sensorgram.CurveSubtraction
{
  /// <summary>
  /// Stores information concerning the cycle subtraction.
  /// </summary>
  public class CycleSubtractionEntity
  {
    /// <summary>
    /// The currently selected subtraction cycle.
    /// </summary>
    public string SelectedSubtractionCycleKey { get; set; }
  }
}
