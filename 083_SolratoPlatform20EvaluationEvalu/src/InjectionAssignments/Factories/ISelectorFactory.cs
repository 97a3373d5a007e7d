using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Factories
{
    /// <summary>
    /// Specifies a ConstantOrVariableSelector creator.
    /// </summary>
    public interface ISelectorFactory
    {
        /// <summary>
        /// Creates a new IConstantOrVariableSelector.
        /// </summary>
        IConstantOrVariableSelector Create(IVariables injectionVariables);
    }
}
