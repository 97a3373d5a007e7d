/*
 * Custom expression subtype with no members beyond the wrapped expression.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Expressions
{
    public class StandardFourParameterExpressionEntity : CustomExpressionEntity
    {
    }
}
