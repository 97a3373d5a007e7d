/*
 * Holds kinetics and affinity settings: acceptance state, serial or parallel grouping, evaluation
 * purpose, thumbnail type, and the string keys of six dashboard elements.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.Settings
{
    public enum AcceptanceStateDal
    {
        Undecided,
        Accepted,
        Rejected
    }

    /// <summary>
    /// Has the same member names as ConcentrationGroupingModeDal but is a separate type, so values
    /// pass between them only by cast or by name.
    /// </summary>
    public enum KineticGroupingModeDal
    {
        Serial,
        Parallel
    }

    public enum KineticsAffinityPurposeDal
    {
        KineticsAffinity,
        Kinetics,
        Affinity
    }

    public static class KineticsDashboardElementIdentifiers
    {
        public const string ThumbnailsDashboardElementId = "KineticsAffinityThumbnails";

        public const string ResultTableDashboardElementId = "KineticsAffinityResultTable";

        public const string OnOffRateChartDashboardElementId = "KineticsAffinityOnOffRateChart";

        public const string KdChartDashboardElementId = "KineticsAffinityKdChart";

        public const string ChartDashboardElementId = "KineticsAffinityChart";

        public const string TableDashboardElementId = "KineticsAffinityTable";        
    }

    public enum ThumbnailTypeDal
    {
        Kinetics,
        Affinity
    }
}
