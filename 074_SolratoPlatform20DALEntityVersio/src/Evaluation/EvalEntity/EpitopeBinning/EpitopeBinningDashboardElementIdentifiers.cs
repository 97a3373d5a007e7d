/*
 * Gives the string ids of the five epitope binning dashboard elements, each beginning with
 * EpitopeBinning.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning
{
    public static class EpitopeBinningDashboardElementIdentifiers
    {
        /// <summary>
        /// These are const values that compile into their callers, so changing one requires
        /// rebuilding the assemblies that depend on it.
        /// </summary>
        public const string ThumbnailsDashboardElementId = "EpitopeBinningThumbnails";
        public const string SensorgramChartDashboardElementId = "EpitopeBinningSensorgramChart";
        public const string HeatMapDashboardElementId = "EpitopeBinningHeatMap";
        public const string BinChartDashboardElementId = "EpitopeBinningBinChart";
        public const string TableDashboardElementId = "EpitopeBinningTable";
    }
}
