/*
 * Abstract base for stored expressions: the expression text, its variable, a parameter list, a
 * message value and x bounds. Every reference member starts null.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Expressions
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
