/*
 * Abstract base for a stored expression: its text, its variable, its parameter list, a message
 * value and x bounds. Both the linear regression entity and ExpressionEntity build on it.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Expressions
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
