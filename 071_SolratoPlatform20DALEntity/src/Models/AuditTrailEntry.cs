/*
 * One audit action with a comment and date, shared by the evaluation data and data versions it
 * covers.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Models
{
    public class AuditTrailEntry
    {
        public AuditTrailEntry()
		{
			EvaluationDataVersions = new List<EvaluationDataVersion>();
			EvaluationDatas = new List<EvaluationData>();
		}

		public Guid AuditTrailEntryId { get; set; }
		public string Action { get; set; }
		public string Comment { get; set; }
		public DateTimeOffset ActionDate { get; set; }
		
		/// <summary>
		/// Private setters keep the collections created in the constructor, so callers add to them
		/// instead of replacing them.
		/// </summary>
		public virtual ICollection<EvaluationDataVersion> EvaluationDataVersions { get; private set; }
		public virtual ICollection<EvaluationData> EvaluationDatas { get; private set; }
    }
}
