/*
 * Holds the data shared by stored expressions: the expression text, its variable, a parameter
 * list, a message value and x bounds. ExpressionEntity and LinearRegressionExpressionEntity add
 * their own fit results to it.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Expressions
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
