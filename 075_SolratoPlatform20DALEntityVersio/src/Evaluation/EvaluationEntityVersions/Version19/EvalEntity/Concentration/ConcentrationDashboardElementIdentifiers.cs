/*
 * String identifiers for concentration dashboard elements, each prefixed Concentration; as const
 * fields, their values are compiled into callers, so a change reaches those callers only when they
 * are rebuilt.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Concentration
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
