/*
 * Stores two integer expression selectors for one curve, one four-parameter and one
 * linear-regression.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.Plot.CurveAnalysis
{
    public class PLACurveEntity
    {
        public int FourParameterExpression { get; set; }
        public int LinearRegressionExpression { get; set; }
    }
}
