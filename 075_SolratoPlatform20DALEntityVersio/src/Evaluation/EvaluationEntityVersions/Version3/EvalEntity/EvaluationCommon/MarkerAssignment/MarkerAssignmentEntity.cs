/*
 * Assigns a marker, by its Guid key, to the curve with the given string key.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.MarkerAssignment
{
    public class MarkerAssignmentEntity
    {
        public string CurveKey { get; set; }
        public Guid MarkerKey { get; set; }
    }
}
