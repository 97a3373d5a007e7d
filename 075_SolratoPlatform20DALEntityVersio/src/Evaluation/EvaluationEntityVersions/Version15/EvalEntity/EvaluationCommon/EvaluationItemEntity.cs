/*
 * Serializable evaluation item that adds three pending-edit flags to the shared base, so the flags
 * travel with Name, Id and Children.
 */
using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon
{
	[DataContract]
	public class EvaluationItemEntity : ItemEntityBase
	{
		[DataMember]
		public bool HasPendingReportPointEditUpdates { get; set; }

		[DataMember]
		public bool HasPendingVariableEditUpdates { get; set; }

		[DataMember]
		public bool HasPendingEvaluationRunPropertiesEditUpdates { get; set; }
	}
}
