/*
 * Three states: no unsaved changes, unsaved changes, or unsaved version changes.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces
{
    public enum UnsavedChangesStatus
    {
        None, UnsavedChanges, UnsavedVersionChanges,
    }
}
