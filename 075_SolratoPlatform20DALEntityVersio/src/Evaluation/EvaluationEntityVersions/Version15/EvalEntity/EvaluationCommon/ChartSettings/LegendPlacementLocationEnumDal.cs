namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.ChartSettings
{
  /// <summary>
  /// Indicates where a chart's legend should be placed
  /// </summary>
  public enum LegendPlacementLocationEnumDal
  {
    /// <summary>
    /// The legend will be displayed to the left of the chart
    /// </summary>
    Left,

    /// <summary>
    /// The legend will be displayed to the right of the chart
    /// </summary>
    Right,

    /// <summary>
    /// The legend will be displayed at the top of the chart.
    /// </summary>
    Top,

    /// <summary>
    /// The legend will be displayed at the bottom of the chart.
    /// </summary>
    Bottom,

    /// <summary>
    /// The legend will be hidden.
    /// </summary>
    Hidden
  }
}
