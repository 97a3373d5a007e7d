/*
 * Adds no members, so only its type sets it apart from CustomExpressionEntity.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Expressions
{
    public class CustomLinearRegressionExpressionEntity : CustomExpressionEntity
    {        
    }
}
