using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.CurveGrouping
{
  /// <summary>
  /// GroupingChoiseEntity subtype for UserDefinedVariable grouping type
  /// </summary>
  [DataContract]
  public class UserDefinedVariableGroupingChoiceEntity : InjectionGroupingChoiceEntity
  {
    /// <summary>
    /// Builds a grouping choice keyed by a user defined variable; the first three arguments go
    /// unchanged to the injection grouping base.
    /// </summary>
    public UserDefinedVariableGroupingChoiceEntity(bool isIncluded, GroupingChoiceType groupingChoiceType,
                                                   InjectionGroupingType injectionGroupingType,
                                                   string userDefinedVariableKey)
      : base(isIncluded, groupingChoiceType, injectionGroupingType)
    {
      // Stored as given, so a null or empty key is kept and serialized as is.
      UserDefinedVariableKey = userDefinedVariableKey;
    }

    /// <summary>
    /// Gets or sets the user defined variable key.
    /// </summary>
    /// <value>
    /// The user defined variable key.
    /// </value>
    [DataMember]
    public string UserDefinedVariableKey { get; set; }
  }
}
