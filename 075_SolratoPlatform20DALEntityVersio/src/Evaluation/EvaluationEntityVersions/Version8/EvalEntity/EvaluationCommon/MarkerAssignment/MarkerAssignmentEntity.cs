/*
 * Links one curve, by string key, to one marker, by Guid.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.MarkerAssignment
{
    public class MarkerAssignmentEntity
    {
        public string CurveKey { get; set; }
        public Guid MarkerKey { get; set; }
    }
}
