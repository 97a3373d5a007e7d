/*
 * Expression with fit results that adds no members to ExpressionEntity.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Expressions
{
    public class FourParameterExpressionEntity : ExpressionEntity
    {

    }
}
