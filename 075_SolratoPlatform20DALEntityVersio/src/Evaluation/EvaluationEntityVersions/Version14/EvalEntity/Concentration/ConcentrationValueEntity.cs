namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Concentration
{
  /// <summary>
  /// Represents Concentration values. (point and curve/group calculation results). 
  /// </summary>
  public class ConcentrationValueEntity
  {
    /// <summary>
    /// Concentration value. Could be null, depending on situation.
    /// </summary>
    public float? Value { get; set; }

    /// <summary>
    /// Concentration value type (why values is null or not).
    /// </summary>
    public ConcentrationValueTypeDal ValueType { get; set; }
  }
}
