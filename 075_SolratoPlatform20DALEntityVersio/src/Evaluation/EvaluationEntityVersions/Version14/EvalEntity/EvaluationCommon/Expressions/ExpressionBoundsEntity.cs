/*
 * Stores an x range as two doubles, XMin and XMax, for ExpressionBaseEntity.Bounds.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Expressions
{
    public class ExpressionBoundsEntity
    {
        public double XMin { get; set; }
        public double XMax { get; set; }        
    }
}
