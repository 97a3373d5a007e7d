/*
 * Pairs a name with a double value; ExpressionParameterEntity.CovariancesByCurve holds arrays of
 * these.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Expressions
{
    public class ExpressionParameterNameValuePairEntity
    {
        public string Name { get; set; }
        public double Value { get; set; }        
    }
}
