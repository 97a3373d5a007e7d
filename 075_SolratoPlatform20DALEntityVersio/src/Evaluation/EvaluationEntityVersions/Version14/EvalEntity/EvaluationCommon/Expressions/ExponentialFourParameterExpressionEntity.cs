/*
 * Inherits the wrapped Expression unchanged; the class name alone marks this variant.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Expressions
{
    public class ExponentialFourParameterExpressionEntity : CustomExpressionEntity
    {        
    }
}
