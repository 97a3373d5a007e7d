/*
 * Abstract base for expression results: expression and variable text, a parameter list, a message
 * and x bounds. Every member starts at its default, so the list and the bounds start null.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Expressions {
    public abstract class ExpressionBaseEntity {
        public string Expression { get; set; }
        public string Variable { get; set; }

        public List<ExpressionParameterEntity> Parameters { get; set; }
        public ExpressionMessageDal Message { get; set; }
        public ExpressionBoundsEntity Bounds { get; set; }
    }
}
