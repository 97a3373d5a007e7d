/*
 * Gives the string ids of the five concentration dashboard elements, each beginning with
 * Concentration.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Concentration
{
    public static class ConcentrationDashboardElementIdentifiers
    {
        /// <summary>
        /// These are const values that compile into their callers, so changing one requires
        /// rebuilding the assemblies that depend on it.
        /// </summary>
        public const string ThumbnailsDashboardElementId = "ConcentrationThumbnails";
        public const string PlotsDashboardElementId = "ConcentrationPlots";
        public const string SensorgramChartDashboardElementId = "ConcentrationSensorgramChart";
        public const string ParametersTableDashboardElementId = "ConcentrationParametersTable";
        public const string TableDashboardElementId = "ConcentrationTable";
    }
}
