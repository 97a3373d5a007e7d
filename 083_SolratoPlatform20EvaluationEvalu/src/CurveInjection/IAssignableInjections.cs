using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection
{
    /// <summary>
    /// Assignable injections, as opposed to the injections in cycle that are automatically determined.
    /// </summary>
    public interface IAssignableInjections
    {
        /// <summary>
        /// Returns assigned injection of type assignableInjectionType 
        /// </summary>
        /// <param name="assignableInjectionType"></param>
        /// <returns></returns>
        InjectionTypeAndIndexAndSubInjectionModel AssignedInjection(AssignableInjectionType assignableInjectionType);

        /// <summary>
        /// Types of assignable injections currently supported by the item.
        /// </summary>
        /// <returns>Enumerable of types of injections.</returns>
        IEnumerable<AssignableInjectionType> ActiveAssignableInjectionTypes { get; }
    }
}
