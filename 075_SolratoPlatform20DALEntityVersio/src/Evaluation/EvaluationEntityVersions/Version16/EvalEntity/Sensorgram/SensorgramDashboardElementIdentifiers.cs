/*
 * Names three sensorgram dashboard elements by constant strings; const values are copied into
 * calling code at compile time, so changing one needs callers rebuilt.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Sensorgram
{
    public static class SensorgramDashboardElementIdentifiers
    {
        public const string ThumbnailsDashboardElementId = "SensorgramThumbnails";
        public const string ChartDashboardElementId = "SensorgramChart";
        public const string TableDashboardElementId = "SensorgramTable";
    }
}
