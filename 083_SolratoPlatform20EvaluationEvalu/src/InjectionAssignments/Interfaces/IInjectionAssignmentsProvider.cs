using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Interfaces
{
    /// <summary>
    /// Specifies a provider of injection assignments, including injection variables.
    /// </summary>
    public interface IInjectionAssignmentsProvider
    {
        /// <summary>
        /// The current, all-encompassing collection of injections.
        /// </summary>
        IReadOnlyCollection<InjectionTypeAndIndexAndSubInjectionModel> AllInjectionsJoined { get; }

        /// <summary>
        /// Updates the injection assignments, and its injection variables, to mirror the current injections and steps.
        /// </summary>
        void UpdateInjectionAssignments();
    }
}
