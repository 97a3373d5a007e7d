using Solrato.Platform20.DAL.Entity.Version.Common;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity
{
  /// <summary>
  /// The root of the evaluation entity structure.
  /// </summary>
  public class EvaluationEntityRoot : EntityRoot
  {
    /// <summary>
    /// Gets or sets the evaluation entity.
    /// </summary>
    public EvaluationEntity EvaluationEntity { get; set; }
  }
}
