/*
 * Holds a list of curve-to-marker assignments; the list is not created here and starts null.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.MarkerAssignment
{
    public class MarkerAssignmentsEntity
    {
        public List<MarkerAssignmentEntity> MarkerAssignmentEntities { get; set; }
    }
}
