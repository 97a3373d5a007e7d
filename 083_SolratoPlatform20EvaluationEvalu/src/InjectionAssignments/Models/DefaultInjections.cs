/*
 * Holds two InjectionKey values, one for the variable injection and one for the response
 * injection, set once through the constructor.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Models
{
	internal class DefaultInjections
	{
		public InjectionKey VariableInjection { get; }

		public InjectionKey ResponseInjection { get; }

		public DefaultInjections(InjectionKey variableInjection, InjectionKey responseInjection)
		{
			VariableInjection = variableInjection;
			ResponseInjection = responseInjection;
		}
	}
}
