/*
 * Extends the serialized item with three data-member flags that record whether report point,
 * variable or run property edits are pending.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon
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
