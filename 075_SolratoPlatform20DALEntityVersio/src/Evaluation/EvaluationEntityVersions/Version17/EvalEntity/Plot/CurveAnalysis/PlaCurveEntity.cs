/*
 * Extends a curve-analysis curve with a linear regression expression; PlaResultModelEntity holds
 * two of these as its Control and Sample curves.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Expressions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.CurveAnalysis
{
    public class PlaCurveEntity : CurveAnalysisCurveEntity
    {
        #region Properties

        public LinearRegressionExpressionEntity LinearRegressionExpression { get; set; }

        #endregion
    }
}
