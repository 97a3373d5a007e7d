/*
 * Sensorgram grouping mode plus the const string identifiers of the sensorgram dashboard elements.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Sensorgram
{
    /// <summary>
    /// Numbered 0 to 3; Channel is the default, and None sits at 2 rather than 0.
    /// </summary>
    public enum SensorgramCurveGroupingModeDal
    {
        Channel,
        Cycle,
        None,
        Custom
    }

    /// <summary>
    /// Each identifier begins with Sensorgram; as const fields, the values are compiled into
    /// callers.
    /// </summary>
    public static class SensorgramDashboardElementIdentifiers
    {
        public const string ThumbnailsDashboardElementId = "SensorgramThumbnails";
        public const string ChartDashboardElementId = "SensorgramChart";
        public const string TableDashboardElementId = "SensorgramTable";
    }
}
