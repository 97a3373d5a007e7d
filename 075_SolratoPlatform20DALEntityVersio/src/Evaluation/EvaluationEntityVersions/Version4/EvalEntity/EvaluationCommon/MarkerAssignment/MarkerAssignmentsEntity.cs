/*
 * Wraps the list of marker assignments; the list is null until assigned.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.MarkerAssignment
{
    public class MarkerAssignmentsEntity
    {
        public List<MarkerAssignmentEntity> MarkerAssignmentEntities { get; set; }
    }
}
