/*
 * Holds fixed string ids for sensorgram dashboard elements. Being consts, they are compiled into
 * callers, so callers must be rebuilt when a value changes.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Sensorgram
{
    public static class SensorgramDashboardElementIdentifiers
    {
        public const string ThumbnailsDashboardElementId = "SensorgramThumbnails";
        public const string ChartDashboardElementId = "SensorgramChart";
        public const string TableDashboardElementId = "SensorgramTable";
    }
}
