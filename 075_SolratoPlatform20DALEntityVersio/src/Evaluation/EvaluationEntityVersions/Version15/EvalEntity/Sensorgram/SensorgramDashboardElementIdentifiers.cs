namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Sensorgram
{
  /// <summary>
  /// Defines the IDs that are used for identifying Sensorgram dashboard elements of a DashboardDal
  /// </summary>
  public static class SensorgramDashboardElementIdentifiers
  {
    /// <summary>
    /// The ID that is used for identifying the "Sensorgram Thumbnails" dashboard element of a DashboardDal
    /// </summary>
    public const string ThumbnailsDashboardElementId = "SensorgramThumbnails";

    /// <summary>
    /// The ID that is used for identifying the "Sensorgram Chart" dashboard element of a DashboardDal
    /// </summary>
    public const string ChartDashboardElementId = "SensorgramChart";

    /// <summary>
    /// The ID that is used for identifying the "Sensorgram Table" dashboard element of a DashboardDal
    /// </summary>
    public const string TableDashboardElementId = "SensorgramTable";
  }
}
