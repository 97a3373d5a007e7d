/*
 * Immutable holder of the response and variable injection choices for one sub-injection mode, each
 * given as a collection of options plus a default. Values are stored as passed. Nothing here
 * checks that a default belongs to its collection or that any argument is non-null.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments
{
    public class SubInjectionAssignmentsModel
    {
        /// <summary>
        /// InjectionAssignmentsProvider.AllInjectionsJoined exposes this collection from the joined
        /// model.
        /// </summary>
        public IReadOnlyCollection<InjectionTypeAndIndexAndSubInjectionModel> ResponseInjections { get; }
        public InjectionTypeAndIndexAndSubInjectionModel DefaultResponseInjection { get; }
        public IReadOnlyCollection<InjectionTypeAndIndexAndSubInjectionModel> VariableInjections { get; }
        public InjectionTypeAndIndexAndSubInjectionModel DefaultVariableInjection { get; }
        
        public SubInjectionAssignmentsModel(
            IReadOnlyCollection<InjectionTypeAndIndexAndSubInjectionModel> responseInjections,
            InjectionTypeAndIndexAndSubInjectionModel defaultResponseInjection,
            IReadOnlyCollection<InjectionTypeAndIndexAndSubInjectionModel> variableInjections,
            InjectionTypeAndIndexAndSubInjectionModel defaultVariableInjection)
        {
            ResponseInjections = responseInjections;
            DefaultResponseInjection = defaultResponseInjection;
            VariableInjections = variableInjections;
            DefaultVariableInjection = defaultVariableInjection;
        }
    }
}
