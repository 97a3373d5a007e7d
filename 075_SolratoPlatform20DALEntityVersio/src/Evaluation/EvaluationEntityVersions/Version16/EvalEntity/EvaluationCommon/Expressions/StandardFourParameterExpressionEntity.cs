namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Expressions
{
    /// <summary>
    /// Model for evaluation standard inhibition expression data.
    /// </summary>
    public class StandardFourParameterExpressionEntity : CustomExpressionEntity
    {
        // Intentionally declared empty, this class mainly exists, so that
        // expression fingerprints can differentiate between the 3 different versions of 4 Param expressions.
    }
}
