/*
 * One report image, described by a name, string data and an integer height and width.
 */
namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
   public class ReportImage
   {
      #region Properties

      public string Data { get; set; }

      public string Name { get; set; }

      public int Height { get; set; }

      public int Width { get; set; }

      #endregion
   }
}
