/*
 * Links one curve, named by its string key, to one marker named by a Guid.
 */
using System;
using System.Xml.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.MarkerAssignment
{
    public class MarkerAssignmentEntity
    {
        public string CurveKey { get; set; }

        public Guid MarkerKey { get; set; }
    }
}
