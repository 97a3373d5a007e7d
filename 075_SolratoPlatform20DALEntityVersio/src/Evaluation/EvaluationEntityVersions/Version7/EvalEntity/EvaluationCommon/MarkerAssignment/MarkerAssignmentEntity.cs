/*
 * Links one curve, given by its string key, to a marker given by its Guid key.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.MarkerAssignment
{
    public class MarkerAssignmentEntity
    {
        public string CurveKey { get; set; }
        public System.Guid MarkerKey { get; set; }
    }
}
