namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot
{
  /// <summary>
  /// Defines the IDs that are used for identifying Plot dashboard elements of a DashboardDal
  /// </summary>
  public static class PlotDashboardElementIdentifiers
  {
    /// <summary>
    /// The ID that is used for identifying the "Plot Thumbnails" dashboard element of a DashboardDal
    /// </summary>
    public const string ThumbnailsDashboardElementId = "PlotThumbnails";

    /// <summary>
    /// The ID that is used for identifying the "Plot Chart" dashboard element of a DashboardDal
    /// </summary>
    public const string PlotChartDashboardElementId = "PlotPlotChart";

    /// <summary>
    /// The ID that is used for identifying the "Plot Sensorgram Chart" dashboard element of a DashboardDal
    /// </summary>
    public const string SensorgramChartDashboardElementId = "PlotSensorgramChart";

    /// <summary>
    /// The ID that is used for identifying the "Plot Table" dashboard element of a DashboardDal
    /// </summary>
    public const string TableDashboardElementId = "PlotTable";
  }
}
