/*
 * Holds the dashboard settings enums for acceptance filtering, thumbnail type, purpose and
 * grouping mode, plus string identifiers for dashboard elements.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Settings
{
    public enum VisibleAcceptanceStateDal
    {
        Accepted,
        Rejected,
        Uncertain,

        /// <summary>
        /// All is 3, after the three single states, so it is not the default; an unset field reads
        /// as Accepted.
        /// </summary>
        All
    }

    public enum ThumbnailTypeDal
    {
        Kinetics,
        Affinity,
    }

    public enum KineticsAffinityPurposeDal
    {
        KineticsAffinity,
        Kinetics,
        Affinity,
    }

    /// <summary>
    /// Constant strings are compiled into callers as literals, so after one changes, the assemblies
    /// that reference it must be rebuilt to see the new value; each of the seven values is
    /// distinct.
    /// </summary>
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

    public enum KineticGroupingModeDal
    {
        Serial,
        Parallel
    }

    /// <summary>
    /// Unlike VisibleAcceptanceStateDal, this enum starts with Undecided at 0, so Accepted is 1
    /// here but 0 there, and the two do not convert by integer.
    /// </summary>
    public enum AcceptanceStateDal
    {
        Undecided,
        Accepted,
        Rejected,
        Uncertain
    }
}
