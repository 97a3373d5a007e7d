namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings
{
  /// <summary>
  /// Choices for how to display report points in sensorgram charts
  /// </summary>
  public enum ShowReportPointChoiceType
  {
    /// <summary>
    /// Do not show any metadata
    /// </summary>
    ShowNoReportPoints,

    /// <summary>
    /// Show selected report point markers
    /// </summary>
    ShowReportPointMarkers,

    /// <summary>
    /// Show selected report point markers and metadata
    /// </summary>
    ShowReportPointMarkersAndLabels
  }
}
