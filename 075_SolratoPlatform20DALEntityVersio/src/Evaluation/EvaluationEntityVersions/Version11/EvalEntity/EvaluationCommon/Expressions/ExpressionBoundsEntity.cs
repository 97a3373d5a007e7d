/*
 * Stores the minimum and maximum X for an expression.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.Expressions
{
    public class ExpressionBoundsEntity
    {
        public double XMin { get; set; }
        public double XMax { get; set; }
    }
}
