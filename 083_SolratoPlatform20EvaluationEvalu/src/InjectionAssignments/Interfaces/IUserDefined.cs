namespace Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Interfaces
{
    /// <summary>
    /// Specifies a user-defined variable.
    /// </summary>
    public interface IUserDefined
    {
        /// <summary>
        /// The key to identify the variable.
        /// </summary>
        string Key { get; }

        /// <summary>
        /// Whether the value is text, or else numerical.
        /// </summary>
        /// <remarks>The text may be numbers, but it is in any case a textual representation.</remarks>
        bool IsText { get; }

        /// <summary>
        /// If <see cref="IsText"/>, this is the textual value; otherwise, null.
        /// </summary>
        /// <remarks>May be empty; or null if not <see cref="IsText"/>.</remarks>
        string TextValue { get; }

        /// <summary>
        /// If not <see cref="IsText"/>, this is the numerical value; otherwise, null.
        /// </summary>
        /// <remarks>May be null if unset; or null if <see cref="IsText"/>.</remarks>
        float? NumericalValue { get; }
    }
}
