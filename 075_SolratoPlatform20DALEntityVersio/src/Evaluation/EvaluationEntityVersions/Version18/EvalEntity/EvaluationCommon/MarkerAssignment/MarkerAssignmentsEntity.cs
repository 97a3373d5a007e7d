/*
 * Holds marker assignments in a list that stays null until assigned.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.MarkerAssignment
{
    public class MarkerAssignmentsEntity
    {
        public List<MarkerAssignmentEntity> MarkerAssignmentEntities { get; set; }
    }
}
