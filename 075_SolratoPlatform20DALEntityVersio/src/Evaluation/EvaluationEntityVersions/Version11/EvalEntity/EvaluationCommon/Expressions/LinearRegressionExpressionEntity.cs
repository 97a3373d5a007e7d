/*
 * A linear regression result: slope and intercept with their standard deviations, R2, and the
 * regression's standard deviation. It derives from ExpressionBaseEntity, so it has no Chi2.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.Expressions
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
