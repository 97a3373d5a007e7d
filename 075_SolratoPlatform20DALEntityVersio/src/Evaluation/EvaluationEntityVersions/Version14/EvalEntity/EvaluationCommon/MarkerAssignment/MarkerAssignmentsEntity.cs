/*
 * Holds the curve-to-marker assignments as a list, which stays null until a caller sets it.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.MarkerAssignment
{
    public class MarkerAssignmentsEntity
    {
        public List<MarkerAssignmentEntity> MarkerAssignmentEntities { get; set; }
    }
}
