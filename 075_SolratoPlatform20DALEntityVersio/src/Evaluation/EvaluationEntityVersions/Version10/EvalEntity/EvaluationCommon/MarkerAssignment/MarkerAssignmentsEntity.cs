/*
 * Wraps the list of marker assignments; the list stays null unless it is set.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.MarkerAssignment
{
    public class MarkerAssignmentsEntity
    {
        public List<MarkerAssignmentEntity> MarkerAssignmentEntities { get; set; }
    }
}
