/*
 * Links one curve, identified by a string key, to one marker, identified by a Guid.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.MarkerAssignment
{
    public class MarkerAssignmentEntity
    {
        public string CurveKey { get; set; }

        public Guid MarkerKey { get; set; }
    }
}
