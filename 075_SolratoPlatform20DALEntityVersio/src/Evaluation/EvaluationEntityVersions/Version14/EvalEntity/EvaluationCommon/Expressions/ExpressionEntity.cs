/*
 * Extends the base expression data with a fit's Chi2 value and its iteration count, NoIterations.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Expressions
{
    public class ExpressionEntity : ExpressionBaseEntity
    {
        public double Chi2 { get; set; }
        public int NoIterations { get; set; }        
    }
}
