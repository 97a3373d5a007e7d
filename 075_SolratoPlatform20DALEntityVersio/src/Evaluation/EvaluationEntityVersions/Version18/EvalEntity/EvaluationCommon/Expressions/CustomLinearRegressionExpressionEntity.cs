/*
 * Adds nothing to CustomExpressionEntity; only the type itself tells it apart.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Expressions
{
    public class CustomLinearRegressionExpressionEntity : CustomExpressionEntity
    {
    }
}
