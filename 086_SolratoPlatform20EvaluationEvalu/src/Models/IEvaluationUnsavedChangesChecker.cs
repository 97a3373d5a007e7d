/*
 * Reports unsaved work and pending result updates that can block an export. For GxP export,
 * UnsavedChangesStatus tells ordinary unsaved changes apart from unsaved version changes. In both
 * enums, None means nothing blocks.
 */
namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models
{
    public interface IEvaluationUnsavedChangesChecker
    {
        bool HasUnsavedChanges { get; }
        bool HasUnsavedEvaluationVersion { get; }
        PendingResultUpdatesStatus PendingResultUpdatesPreventingExportStatus { get; }
        UnsavedChangesStatus UnsavedChangesPreventingGxPExportStatus { get; }
    }

    public enum UnsavedChangesStatus
    {
        None,
        UnsavedChanges,
        UnsavedVersionChanges
    }

    public enum PendingResultUpdatesStatus
    {
        None,
        PendingResultUpdates
    }
}
