namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Expressions
{
    /// <summary>
    /// Model for evaluation polynomial expression data.
    /// </summary>
    public class SecondDegreePolynomialEntity : ExpressionEntity
    {
        // Derive from the base class intentionally because some scenarios can differentiate the
        // different version of the Polynomial. Just use the same contract as for the base class.
    }
}
