using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EpitopeBinning
{
  /// <summary>
  /// Defines the IDs that are used for identifying EpitopeBinning dashboard elements of a DashboardDal
  /// </summary>
  public static class EpitopeBinningDashboardElementIdentifiers
  {
    /// <summary>
    /// The ID that is used for identifying the "Epitope Binning Thumbnails" dashboard element of a DashboardDal
    /// </summary>
    public const string ThumbnailsDashboardElementId = "EpitopeBinningThumbnails";

    /// <summary>
    /// The ID that is used for identifying the "Epitope Binning Sensorgram Chart" dashboard element of a DashboardDal
    /// </summary>
    public const string SensorgramChartDashboardElementId = "EpitopeBinningSensorgramChart";

    /// <summary>
    /// The ID that is used for identifying the "Epitope Binning Heat Map" dashboard element of a DashboardDal
    /// </summary>
    public const string HeatMapDashboardElementId = "EpitopeBinningHeatMap";

    /// <summary>
    /// The ID that is used for identifying the "Epitope Binning Bin Chart" dashboard element of a DashboardDal
    /// </summary>
    public const string BinChartDashboardElementId = "EpitopeBinningBinChart";

    /// <summary>
    /// The ID that is used for identifying the "Epitope Binning Table" dashboard element of a DashboardDal
    /// </summary>
    public const string TableDashboardElementId = "EpitopeBinningTable";
  }
}
