/*
 * Describes one version of an evaluation in the audit trail, with its number, modification
 * details, status and entries. The entry list starts empty, not null.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
   public class ReportAuditTrailEvaluationVersion
   {
      #region Constructors

      public ReportAuditTrailEvaluationVersion()
      {
         AuditTrailEntries = new List<ReportAuditTrailEntry>();
      }
      #endregion

      #region Properties

      public int EvaluationVersionNumber { get; set; }

      /// <summary>
      /// A string, so the date format is whatever the producer wrote.
      /// </summary>
      public string ModifiedDate { get; set; }

      public string ModifiedByFullName { get; set; }

      public string ModifiedByIdentityName { get; set; }

      public string Description { get; set; }
      public string Status { get; set; }
      public bool HasUnsavedChanges { get; set; }

      public List<ReportAuditTrailEntry> AuditTrailEntries { get; set; }
      #endregion
   }
}
