using System.Xml.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Expressions
{
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Enums;

    /// <summary>
    /// An entity describing custom Exponential 4 Parameter setting.
    /// </summary>
    public class ExponentialFourParameterExpressionEntity : CustomExpressionEntity
    {
    }
}
