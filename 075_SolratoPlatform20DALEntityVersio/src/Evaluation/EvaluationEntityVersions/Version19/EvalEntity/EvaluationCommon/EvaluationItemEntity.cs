/*
 * Abstract serialized base for evaluation items that adds three flags to ItemEntityBase, marking
 * whether report point, variable or run-property edits are still pending.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon
{
    [DataContract]
    public abstract class EvaluationItemEntity : ItemEntityBase
    {
        [DataMember]
        public bool HasPendingReportPointEditUpdates { get; set; }

        [DataMember]
        public bool HasPendingVariableEditUpdates { get; set; }

        [DataMember]
        public bool HasPendingEvaluationRunPropertiesEditUpdates { get; set; }
    }
}
