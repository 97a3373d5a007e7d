/*
 * Wraps a list of audit trail evaluation versions, which the constructor creates empty so callers
 * can add to it without a null check.
 */
using System.Collections.Generic;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.AuditTrail
{
	public class AuditTrail
	{
		public AuditTrail()
		{
			AuditTrailEvaluationVersions = new List<AuditTrailEvaluationVersion>();
		}

		public List<AuditTrailEvaluationVersion> AuditTrailEvaluationVersions { get; set; }
	}
}
