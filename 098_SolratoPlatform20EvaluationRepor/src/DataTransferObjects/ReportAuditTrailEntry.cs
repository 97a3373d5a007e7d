/*
 * A single audit trail entry, holding only its action text.
 */
namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
   public class ReportAuditTrailEntry
   {
      #region Properties

      public string Action { get; set; }

      #endregion
   }
}
