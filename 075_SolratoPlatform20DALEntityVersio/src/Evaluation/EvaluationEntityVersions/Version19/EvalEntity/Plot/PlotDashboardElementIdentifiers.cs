/*
 * Holds fixed ids for plot dashboard elements. As consts they are compiled into callers, which
 * must be rebuilt after a change.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot
{
    public static class PlotDashboardElementIdentifiers
    {
        public const string ThumbnailsDashboardElementId = "PlotThumbnails";
        public const string PlotChartDashboardElementId = "PlotPlotChart";
        public const string SensorgramChartDashboardElementId = "PlotSensorgramChart";
        public const string TableDashboardElementId = "PlotTable";
        /// <summary>
        /// This is the only id here without the Plot prefix.
        /// </summary>
        public const string ClassificationElementId = "BLSClassification";
    }
}
