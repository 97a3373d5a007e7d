using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.MarkerAssignment
{
    /// <summary>
    /// This entity contains the marker to sensorgram curve 
    /// assignments for a given evaluation.
    /// </summary>
    public class MarkerAssignmentsEntity
    {
        /// <summary>
        /// Gets or sets the list of marker assignments
        /// </summary>
        public List<MarkerAssignmentEntity> MarkerAssignmentEntities { get; set; }
    }
}
