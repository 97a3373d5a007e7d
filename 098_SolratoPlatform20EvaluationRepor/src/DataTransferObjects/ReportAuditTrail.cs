/*
 * Holds an audit trail as a list of evaluation versions; the constructor starts the list empty
 * rather than null, so callers can add versions at once.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
   public class ReportAuditTrail
   {
      #region Constructors

      public ReportAuditTrail()
      {
         AuditTrailEvaluationVersions = new List<ReportAuditTrailEvaluationVersion>();
      }

      #endregion

      #region Properties

      public List<ReportAuditTrailEvaluationVersion> AuditTrailEvaluationVersions { get; set; }

      #endregion
   }
}
