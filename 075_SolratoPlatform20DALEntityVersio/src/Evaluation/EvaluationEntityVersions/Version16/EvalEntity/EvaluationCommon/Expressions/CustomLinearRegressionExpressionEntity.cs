using System.Xml.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Expressions
{
    using System;

    /// <summary>
    /// An entity describing a custom linear regression expression
    /// </summary> 
    public class CustomLinearRegressionExpressionEntity : CustomExpressionEntity
    {
    }
}
