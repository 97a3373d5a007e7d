/*
 * Abstract data holder for an expression, made of its text, the variable it is written in, a
 * parameter list, a message and bounds. There is no constructor or behavior, so Parameters and
 * every other reference property start as null.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Expressions
{
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Enums;

    /// <summary>
    /// Base entity describing an expression with its variable, parameters, message and bounds
    /// </summary> 
    public abstract class ExpressionBaseEntity
    {
        public string Expression { get; set; }
        public string Variable { get; set; }
        public List<ExpressionParameterEntity> Parameters { get; set; }
        public ExpressionMessageDal Message { get; set; }
        public ExpressionBoundsEntity Bounds { get; set; }
    }
}
