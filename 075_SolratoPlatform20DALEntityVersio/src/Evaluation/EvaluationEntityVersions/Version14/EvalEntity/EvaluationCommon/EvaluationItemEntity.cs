/*
 * Adds three flags to the serialized base item that record whether report point, variable or
 * evaluation run property edits are still pending.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon {
	[DataContract]
	public class EvaluationItemEntity : ItemEntityBase {
		[DataMember]
		public bool HasPendingReportPointEditUpdates { get; set; }
		[DataMember]
		public bool HasPendingVariableEditUpdates { get; set; }
		[DataMember]
		public bool HasPendingEvaluationRunPropertiesEditUpdates { get; set; }
	}
}
