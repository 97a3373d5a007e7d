/*
 * Common data for a fitted expression: its text, its variable, its parameter list, a message and
 * the X bounds.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.Expressions
{
    public abstract class ExpressionBaseEntity
    {
        public string Expression { get; set; }
        public string Variable { get; set; }
        public List<ExpressionParameterEntity> Parameters { get; set; }
        public ExpressionMessageDal Message { get; set; }
        public ExpressionBoundsEntity Bounds { get; set; }
    }
}
