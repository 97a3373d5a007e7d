/*
 * Four constant identifiers for plot dashboard elements, each starting with "Plot"; const values
 * are compiled into callers.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot
{
    public static class PlotDashboardElementIdentifiers
    {
        public const string ThumbnailsDashboardElementId = "PlotThumbnails";
        public const string PlotChartDashboardElementId = "PlotPlotChart";
        public const string SensorgramChartDashboardElementId = "PlotSensorgramChart";
        public const string TableDashboardElementId = "PlotTable";
    }
}
