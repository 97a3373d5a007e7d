namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.MarkerDefinitions
{
  /// <summary>
  /// Defines which Marker entity type this MarkerDefinition belongs to..
  /// </summary>
  public enum MarkerDefinitionEntityType
  {
    /// <summary>
    /// The MarkerDefinition is a Curve Marker
    /// </summary>
    CurveMarker,

    /// <summary>
    /// The MarkerDefinition is a Curve Group Marker
    /// </summary>
    CurveGroupMarker,

    /// <summary>
    /// The MarkerDefinition is a Global Exclude Curve Marker
    /// </summary>
    ExcludeCurveGlobal,

    /// <summary>
    /// The MarkerDefinition is a Local Exclude Curve Marker
    /// </summary>
    ExcludeCurveLocal
  }
}
