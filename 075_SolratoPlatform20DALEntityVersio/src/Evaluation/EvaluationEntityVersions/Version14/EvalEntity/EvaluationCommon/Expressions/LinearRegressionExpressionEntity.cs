/*
 * Adds linear regression results to the base expression data: slope and intercept, each with a
 * standard deviation, R2, and an overall standard deviation. It has no Chi2 or iteration count.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Expressions
{
    public class LinearRegressionExpressionEntity : ExpressionBaseEntity
    {
        public double Slope { get; set; }
        public double SlopeStandardDeviation { get; set; }
        public double Intercept { get; set; }
        public double InterceptStandardDeviation { get; set; }
        public double R2 { get; set; }
        public double LinearRegressionStandardDeviation { get; set; }        
    }
}
