/*
 * Adds three serialized flags to the base item. They record pending edit updates for report
 * points, variables and evaluation-run properties, and they are serialized together with the
 * inherited name, id, active flag and children.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon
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
