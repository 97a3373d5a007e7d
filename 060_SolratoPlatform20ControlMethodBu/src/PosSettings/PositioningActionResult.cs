namespace Solrato.Platform20.Control.MethodBuilderModel.PosSettings
{
  /// <summary>
  /// Return value of an action related to predictive positioning
  /// </summary>
  public enum PositioningActionResult
  {
    /// <summary>
    /// Success is the default value, so an unset result reads as success.
    /// </summary>
    Success,
    GxPRelatedIssues
  }
}
