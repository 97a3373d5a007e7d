/*
 * Adds three flags to the common item base that record whether report point, variable or run
 * property edits are still pending, all serialized as data members.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon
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
