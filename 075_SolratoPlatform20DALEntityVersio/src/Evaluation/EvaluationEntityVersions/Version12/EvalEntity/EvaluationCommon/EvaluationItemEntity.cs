using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon
{
    /// <summary>
    /// Common parent class for evaluation item entities.
    /// </summary>
    /// <remarks>Added in version 12.0</remarks>
    [DataContract]
    public class EvaluationItemEntity : ItemEntityBase
    {
        /// <summary>
        /// Gets or sets a value indicating whether there are points that have been moved on the plot canvas
        /// that have not been committed to the database
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        [DataMember]
        public bool HasPendingReportPointEditUpdates { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether there are edited variables that have not been committed to the database
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        [DataMember]
        public bool HasPendingVariableEditUpdates { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether there are edited evaluation Properties that have not been committed to the database
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        [DataMember]
        public bool HasPendingEvaluationRunPropertiesEditUpdates { get; set; }
    }
}
