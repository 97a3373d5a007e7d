/*
 * Custom expression wrapper with no members of its own.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Expressions {
    public class StandardFourParameterExpressionEntity : CustomExpressionEntity {
    }
}
