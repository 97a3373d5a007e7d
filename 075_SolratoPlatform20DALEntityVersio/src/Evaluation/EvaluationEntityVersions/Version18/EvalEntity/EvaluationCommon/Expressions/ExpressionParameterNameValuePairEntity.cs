/*
 * A named double value, used as the element type of CovariancesByCurve.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Expressions
{
    public class ExpressionParameterNameValuePairEntity
    {
        public string Name { get; set; }
        public double Value { get; set; }
    }
}
