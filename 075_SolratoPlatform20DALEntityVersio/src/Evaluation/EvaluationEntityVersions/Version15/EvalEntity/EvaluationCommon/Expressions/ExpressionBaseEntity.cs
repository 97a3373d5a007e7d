/*
 * Abstract base holding what the expression kinds share: expression text, variable name, parameter
 * list, a message value and x bounds. Parameters and Bounds start null.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Expressions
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
