using System;

namespace Solrato.Platform20.DAL.Entity.Models
{
	/// <summary>
	/// Represents an event related to an Evaluation that should be included in Audit Trail. Usually it will be an
	/// operation of Saving, Signing etc.
	/// </summary>
	[Serializable]
	public class AuditTrailEvaluation
	{
        /// <summary>
        /// Primary identification of this Audit trail operation.
        /// </summary>
        public Guid AuditTrailEvaluationId { get; set; }

        /// <summary>
        /// Application database identification of this Evaluation.
        /// </summary>
        public Guid EvaluationId { get; set; }

        /// <summary>
        /// Description of the operation on the Evaluation.
        /// </summary>
        public string Action { get; set; }

        /// <summary>
        /// The time and date of the operation.
        /// </summary>
        public DateTimeOffset ActionDate { get; set; }

		/// <summary>
		/// EvaluationData associated with the AuditTrailEvaluation.
		/// </summary>
		public virtual EvaluationData EvaluationData { get; set; }
	}
}
