/*
 * Carries one audit trail entry's action as text.
 */
using System;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.AuditTrail
{
	public class AuditTrailEntry
	{
		public string Action { get; set; }
	}
}
