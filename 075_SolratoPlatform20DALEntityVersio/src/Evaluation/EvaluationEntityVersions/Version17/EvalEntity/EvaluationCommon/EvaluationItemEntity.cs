/*
 * Serializable evaluation item that adds three flags to the common item fields, marking pending
 * report point, variable and run property edits.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon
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
