/*
 * Links one curve, identified by a string key, to one marker, identified by the marker's Guid key.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.MarkerAssignment
{
    public class MarkerAssignmentEntity
    {
        public string CurveKey { get; set; }
        public Guid MarkerKey { get; set; }
    }
}
