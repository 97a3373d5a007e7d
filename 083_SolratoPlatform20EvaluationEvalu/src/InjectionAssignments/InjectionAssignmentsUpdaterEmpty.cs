/*
 * IVariableEditsCallback whose VariableChanged does nothing, so variable changes trigger no
 * assignment updates.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.VariableEdit;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments
{
    public class InjectionAssignmentsUpdaterEmpty : IVariableEditsCallback
    {
        public void VariableChanged()
        {
        }
    }
}
