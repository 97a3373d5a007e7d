/*
 * Linear-regression result stored alongside the shared expression data: slope and intercept, each
 * with a standard deviation, plus R2 and an overall standard deviation. It has no chi-squared
 * value or iteration count.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Expressions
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
