namespace Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Models
{
    /// <summary>
    /// Specifies the type of the <see cref="ConstantOrVariableSelector"/> selection.
    /// </summary>
    /// <remarks>
    /// An empty checkbox or file is represented by <see cref="Variable"/>, which is also its default.
    /// </remarks>
    public enum ConstantOrVariable
    {
        /// <summary>
        /// The remark names Variable as the default, yet None comes first and is therefore
        /// default(T).
        /// </summary>
        None,
        Constant,
        Variable
    }
}
