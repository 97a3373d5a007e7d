/*
 * Lower and upper x bounds attached to an expression.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Expressions
{
    public class ExpressionBoundsEntity
    {
        public double XMin { get; set; }
        public double XMax { get; set; }
    }
}
