/*
 * String identifiers for plot dashboard elements; the first four begin with Plot, while
 * ClassificationElementId is BLSClassification. As const fields, each value is compiled into its
 * callers.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot
{
    public static class PlotDashboardElementIdentifiers
    {
        public const string ThumbnailsDashboardElementId = "PlotThumbnails";
        public const string PlotChartDashboardElementId = "PlotPlotChart";
        public const string SensorgramChartDashboardElementId = "PlotSensorgramChart";
        public const string TableDashboardElementId = "PlotTable";
        public const string ClassificationElementId = "BLSClassification";
    }
}
