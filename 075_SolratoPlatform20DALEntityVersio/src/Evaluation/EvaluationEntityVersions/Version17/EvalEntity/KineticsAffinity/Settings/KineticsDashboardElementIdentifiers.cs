/*
 * Six constant identifiers for kinetics and affinity dashboard elements, each starting with
 * "KineticsAffinity"; const strings are copied into callers at compile time, so changing one
 * requires rebuilding every assembly that reads it.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.Settings
{
    public static class KineticsDashboardElementIdentifiers
    {
        public const string ThumbnailsDashboardElementId = "KineticsAffinityThumbnails";
        public const string ResultTableDashboardElementId = "KineticsAffinityResultTable";
        public const string OnOffRateChartDashboardElementId = "KineticsAffinityOnOffRateChart";
        public const string KdChartDashboardElementId = "KineticsAffinityKdChart";
        public const string ChartDashboardElementId = "KineticsAffinityChart";
        public const string TableDashboardElementId = "KineticsAffinityTable";
    }
}
