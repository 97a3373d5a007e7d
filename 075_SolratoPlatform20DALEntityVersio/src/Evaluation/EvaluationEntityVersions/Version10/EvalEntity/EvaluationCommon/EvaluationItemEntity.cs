/*
 * Adds three data-contract flags to the shared item base, each marking that one kind of edit
 * (report points, variables or run properties) is pending on this item.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon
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
