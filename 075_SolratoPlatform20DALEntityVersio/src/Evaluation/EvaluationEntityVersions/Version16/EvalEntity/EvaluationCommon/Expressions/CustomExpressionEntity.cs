using System.Xml.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Expressions
{
    /// <summary>
    /// An entity describing a custom user defined curve fit
    /// </summary> 
    public class CustomExpressionEntity
    {
        /// <summary>
        /// Gets expression base
        /// </summary>
        public ExpressionEntity Expression { get; set; }
    }
}
