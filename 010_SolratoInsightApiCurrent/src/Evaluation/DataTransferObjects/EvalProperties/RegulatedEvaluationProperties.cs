/*
 * Groups regulated evaluation data: a draft-version flag, procedure info, the audit trail and the
 * applied signatures. The type is written AuditTrail.AuditTrail because a bare AuditTrail resolves
 * to the enclosing namespace of that name.
 */
using System.Collections.Generic;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.AuditTrail;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.EvalProperties
{
	public class RegulatedEvaluationProperties
	{
	    public bool HasRegulatedDraftVersion { get; set; }
		public RegulatedProcedureInfo RegulatedProcedureInfo { get; set; }
		public AuditTrail.AuditTrail AuditTrail { get; set; }
	    public List<AppliedSignatureInfo> EvaluationAppliedSignatures { get; set; }
	}
}
