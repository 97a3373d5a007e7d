namespace Solrato.Platform20.Evaluation.EvaluationManagement.Expressions
{
    /// <summary>
    /// Enum for expression parameter fit types.
    /// </summary>
    public enum ExpressionParameterFitType
    {
        /// <summary>
        /// Whether a parameter is fitted per curve, shared across curves, or held fixed.
        /// </summary>
        FitLocal,
        FitGlobal,
        Constant
    }
}
