/*
 * Image item that holds a single heat map image.
 */
namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
   public class ReportImageItemHeatMap : ReportImageItemBase
   {
      #region Properties

      public ReportImage HeatMap { get; set; }

      #endregion

   }
}
