/*
 * Gives an X range as XMin and XMax; nothing here makes XMin stay at or below XMax.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Expressions
{
    public class ExpressionBoundsEntity
    {
        public double XMin { get; set; }
        public double XMax { get; set; }
    }
}
