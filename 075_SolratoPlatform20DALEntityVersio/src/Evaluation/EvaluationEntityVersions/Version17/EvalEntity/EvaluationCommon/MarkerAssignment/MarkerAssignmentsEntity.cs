/*
 * Holds a list of marker assignments, which is null until assigned.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.MarkerAssignment {
    public class MarkerAssignmentsEntity {
        public List<MarkerAssignmentEntity> MarkerAssignmentEntities { get; set; }
    }
}
