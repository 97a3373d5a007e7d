using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Interfaces
{
    /// <summary>
    /// Specifies a selector of constants against variables.
    /// </summary>
    public interface IConstantOrVariableSelector
    {
        /// <summary>
        /// Checks whether the contained value is variable.
        /// </summary>
        bool CheckIfVariable(IReadOnlyCollection<IVariables> injectionVariables);
    }
}
