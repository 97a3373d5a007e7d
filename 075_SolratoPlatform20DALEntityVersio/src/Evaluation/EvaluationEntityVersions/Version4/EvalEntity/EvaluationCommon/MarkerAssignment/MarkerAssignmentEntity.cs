/*
 * Links a curve, by string key, to a marker, by a Guid of the same type as
 * MarkerDefinitionEntity.Key.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.MarkerAssignment
{
    public class MarkerAssignmentEntity
    {
        public string CurveKey { get; set; }
        public Guid MarkerKey { get; set; }
    }
}
