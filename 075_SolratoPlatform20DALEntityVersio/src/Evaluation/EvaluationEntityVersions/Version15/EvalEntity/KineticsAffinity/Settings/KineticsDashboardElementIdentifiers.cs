using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Settings
{
  /// <summary>
  /// Defines the IDs that are used for identifying Kinetics dashboard elements of a DashboardDal
  /// </summary>
  public static class KineticsDashboardElementIdentifiers
  {
    /// <summary>
    /// The ID that is used for identifying the "Kinetics thumbnails" dashboard element of a DashboardDal
    /// </summary>
    /// <remarks>
    /// It's an enum with "Kinetics" prefix in product
    /// </remarks>
    public const string ThumbnailsDashboardElementId = "KineticsAffinityThumbnails";

    /// <summary>
    /// The ID that is used for identifying the "Kinetics result table" dashboard element of a DashboardDal
    /// </summary>
    /// <remarks>
    /// It's an enum with "Kinetics" prefix in product
    /// </remarks>
    public const string ResultTableDashboardElementId = "KineticsAffinityResultTable";

    /// <summary>
    /// The ID that is used for identifying the "Kinetics On/offRate chart" dashboard element of a DashboardDal
    /// </summary>
    /// <remarks>
    /// It's an enum with "Kinetics" prefix in product
    /// </remarks>
    public const string OnOffRateChartDashboardElementId = "KineticsAffinityOnOffRateChart";

    /// <summary>
    /// The ID that is used for identifying the "Kinetics Kd chart" dashboard element of a DashboardDal
    /// </summary>
    /// <remarks>
    /// It's an enum with "Kinetics" prefix in product
    /// </remarks>
    public const string KdChartDashboardElementId = "KineticsAffinityKdChart";

    /// <summary>
    /// The ID that is used for identifying the "Kinetics chart" dashboard element of a DashboardDal
    /// </summary>
    /// <remarks>
    /// It's an enum with "Kinetics" prefix in product
    /// </remarks>
    public const string ChartDashboardElementId = "KineticsAffinityChart";

    /// <summary>
    /// The ID that is used for identifying the "Kinetics table" dashboard element of a DashboardDal
    /// </summary>
    /// <remarks>
    /// It's an enum with "Kinetics" prefix in product
    /// </remarks>
    public const string TableDashboardElementId = "KineticsAffinityTable";
  }
}
