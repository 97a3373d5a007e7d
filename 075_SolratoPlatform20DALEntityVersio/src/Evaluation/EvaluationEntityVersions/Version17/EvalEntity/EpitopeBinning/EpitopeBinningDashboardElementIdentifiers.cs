/*
 * Five constant identifiers for epitope binning dashboard elements, each beginning with
 * "EpitopeBinning"; as const fields their strings are copied into calling code at compile time, so
 * a change needs callers rebuilt.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EpitopeBinning
{
    public static class EpitopeBinningDashboardElementIdentifiers
    {
        public const string ThumbnailsDashboardElementId = "EpitopeBinningThumbnails";
        public const string SensorgramChartDashboardElementId = "EpitopeBinningSensorgramChart";
        public const string HeatMapDashboardElementId = "EpitopeBinningHeatMap";
        public const string BinChartDashboardElementId = "EpitopeBinningBinChart";
        public const string TableDashboardElementId = "EpitopeBinningTable";
    }
}
