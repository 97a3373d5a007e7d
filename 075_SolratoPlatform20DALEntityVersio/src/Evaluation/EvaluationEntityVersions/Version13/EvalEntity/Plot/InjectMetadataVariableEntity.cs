using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot
{
  /// <summary>
  /// Holds the variable value from inject metadata compared to other variables
  /// </summary>
  public class InjectMetadataVariableEntity : VariableEntity
  {
    /// <summary>Gets or sets the selected inject model. </summary>
    public InjectionTypeAndIndexEntity InjectionTypeAndIndexModel { get; set; }

    /// <summary>
    /// Gets or sets the inject variable type.
    /// </summary>
    public string InjectVariableType { get; set; }
  }
}
