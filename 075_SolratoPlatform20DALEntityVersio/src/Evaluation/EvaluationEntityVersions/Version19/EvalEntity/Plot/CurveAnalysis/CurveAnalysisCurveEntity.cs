/*
 * Base for fitted curves, holding a four-parameter exponential expression. Its KnownType
 * attributes let data contract serialization accept Ec50CurveEntity and PlaCurveEntity wherever
 * this type is declared.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Expressions;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis
{
    [KnownType(typeof(Ec50CurveEntity))]
    [KnownType(typeof(PlaCurveEntity))]
    public class CurveAnalysisCurveEntity
    {
        public ExponentialFourParameterExpressionEntity FourParameterExpression { get; set; }
    }
}
