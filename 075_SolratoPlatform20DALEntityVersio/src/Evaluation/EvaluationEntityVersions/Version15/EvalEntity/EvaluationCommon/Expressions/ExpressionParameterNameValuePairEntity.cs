/*
 * A named double value, used as the element of a parameter's covariance arrays.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Expressions
{
    public class ExpressionParameterNameValuePairEntity
    {
        public string Name { get; set; }
        public double Value { get; set; }
    }
}
