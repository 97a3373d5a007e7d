/*
 * Lower and upper x bounds; nothing here checks that XMin lies below XMax.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Expressions
{
    public class ExpressionBoundsEntity
    {
        public double XMin { get; set; }
        public double XMax { get; set; }
    }
}
