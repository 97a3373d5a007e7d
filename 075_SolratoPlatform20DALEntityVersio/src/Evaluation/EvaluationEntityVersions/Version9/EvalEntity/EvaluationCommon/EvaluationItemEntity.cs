/*
 * Adds three DataContract-serialized flags to the shared tree node, for pending report point,
 * variable and run property edit updates.
 */
using System; 
using System.Runtime.Serialization; 
using System.Xml.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon
{
    /// <summary>
    /// Name, Id, IsActive and Children come from the base class.
    /// </summary>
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
