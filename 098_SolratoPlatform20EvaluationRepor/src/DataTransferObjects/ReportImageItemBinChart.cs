/*
 * Image item holding a bin chart and its legend as two separate images.
 */
namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
   public class ReportImageItemBinChart : ReportImageItemBase
   {
      #region Properties

      public ReportImage BinChart { get; set; }

      public ReportImage BinChartLegend { get; set; }

      #endregion
   }
}
