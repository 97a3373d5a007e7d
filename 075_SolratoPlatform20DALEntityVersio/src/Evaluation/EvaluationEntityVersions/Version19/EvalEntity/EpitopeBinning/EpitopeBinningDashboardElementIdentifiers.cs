/*
 * String identifiers for epitope binning dashboard elements, each prefixed EpitopeBinning; being
 * const, the values are compiled into callers and change there only when those callers are
 * recompiled.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EpitopeBinning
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
