using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.ResultTable
{
  /// <summary>
  /// Represents all available and fixed columns for the quality section in the result table.
  /// </summary>
  [DataContract(Namespace = "")]
  public enum QualityColumnDal
  {
    /// <summary>
    /// Represents the 'KineticsChi2' column in the quality section.
    /// </summary>
    [EnumMember]
    KineticsChi2,

    /// <summary>
    /// Represents the 'AffinityChi2' column in the quality section.
    /// </summary>
    [EnumMember]
    AffinityChi2
  }
}
