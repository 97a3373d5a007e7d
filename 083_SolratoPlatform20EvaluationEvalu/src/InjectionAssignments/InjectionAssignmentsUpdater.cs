/*
 * Passes a variable-change notification on to each registered injection assignments provider,
 * calling UpdateInjectionAssignments on them in the order they were added. Providers are
 * registered with AddInjectionAssignmentsProvider and never removed here, so a provider added
 * twice updates twice per change.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.VariableEdit;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments
{
    public class InjectionAssignmentsUpdater : IVariableEditsCallback
    {
        private readonly List<IInjectionAssignmentsProvider> _injectionAssignmentsProviders;

        public InjectionAssignmentsUpdater()
        {
            _injectionAssignmentsProviders = new List<IInjectionAssignmentsProvider>();
        }

        public void AddInjectionAssignmentsProvider(IInjectionAssignmentsProvider injectionAssignmentsProvider)
        {
            _injectionAssignmentsProviders.Add(injectionAssignmentsProvider);
        }

        public void UpdateInjectionAssignments()
        {
            foreach (var injectionAssignmentsProvider in _injectionAssignmentsProviders)
            {
                injectionAssignmentsProvider.UpdateInjectionAssignments();
            }
        }

        /// <summary>
        /// The IVariableEditsCallback entry point; it does the same as calling
        /// UpdateInjectionAssignments directly.
        /// </summary>
        public void VariableChanged()
        {
            UpdateInjectionAssignments();
        }
    }
}
