/*
 * String identifiers for the kinetics and affinity dashboard elements, each prefixed
 * KineticsAffinity. Being const, the values are compiled into every caller, so a changed string
 * takes effect there only after that caller is recompiled.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.Settings
{
    public static class KineticsDashboardElementIdentifiers
    {
        public const string ThumbnailsDashboardElementId = "KineticsAffinityThumbnails";
        public const string ResultTableDashboardElementId = "KineticsAffinityResultTable";
        public const string OnOffRateChartDashboardElementId = "KineticsAffinityOnOffRateChart";
        public const string KdChartDashboardElementId = "KineticsAffinityKdChart";
        public const string ChartDashboardElementId = "KineticsAffinityChart";
        public const string TableDashboardElementId = "KineticsAffinityTable";
        public const string ClassificationElementId = "KineticsAffinityClassification";
    }
}
