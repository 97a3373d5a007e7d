namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    /// <summary>
    /// Describes named sub injection type, used by dual injection.
    /// </summary>
    public enum NamedSubInjectionType
    {
        /// <summary>
        /// None marks a sub-injection that is neither A nor B.
        /// </summary>
        None,
        A,
        B,
        C,
        D,
        E
    };
}
