/*
 * Five constant identifiers for concentration dashboard elements, each starting with
 * "Concentration", which keeps them apart from the strings of the other dashboard identifier
 * classes; const values are copied into callers at compile time.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Concentration
{
    public static class ConcentrationDashboardElementIdentifiers
    {
        public const string ThumbnailsDashboardElementId = "ConcentrationThumbnails";
        public const string PlotsDashboardElementId = "ConcentrationPlots";
        public const string SensorgramChartDashboardElementId = "ConcentrationSensorgramChart";
        public const string ParametersTableDashboardElementId = "ConcentrationParametersTable";
        public const string TableDashboardElementId = "ConcentrationTable";
    }
}
