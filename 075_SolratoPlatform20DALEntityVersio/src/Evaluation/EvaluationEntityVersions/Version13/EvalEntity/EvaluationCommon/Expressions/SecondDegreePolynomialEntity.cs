/*
 * Second-degree polynomial kind, identical in data to ExpressionEntity.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Expressions
{
    public class SecondDegreePolynomialEntity : ExpressionEntity
    {
    }
}
