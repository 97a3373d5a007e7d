/*
 * Reports unsaved-change state. Plain flags cover unsaved changes and draft versions, and status
 * enums cover pending result updates and unsaved changes that block export.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces
{
    public interface IEvaluationUnsavedChangesChecker
    {
        bool HasUnsavedChangesIgnoreReportExportSettings { get; }
        bool HasDraftVersion { get; }

        PendingResultUpdatesStatus PendingResultUpdatesPreventingExportStatus { get; }

        UnsavedChangesStatus UnsavedChangesPreventingGxPExportStatus { get; }
    }
}
