/*
 * Shows a warning message box when the evaluation's state blocks an export, and tells the caller
 * whether it did. Each public check reads one status from the injected checker, maps it to a
 * message text, and shows that text only if it is non-empty. A true result means the user was
 * warned. A status value with no matching case throws NotSupportedException instead of passing
 * silently.
 */
using System;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels
{
    public class EvaluationUnsavedChangesCheckerViewModel : Common.PropertyChangedSupport.PropertyChangedNotifier, IEvaluationUnsavedChangesCheckerViewModel
    {
        /// <summary>
        /// Source of the two export-blocking statuses, read again on every check rather than cached
        /// here.
        /// </summary>
        private readonly IEvaluationUnsavedChangesChecker _evaluationUnsavedChangesChecker;
        private readonly IDialogService _dialogService;

        public EvaluationUnsavedChangesCheckerViewModel(IEvaluationUnsavedChangesChecker evaluationUnsavedChangesChecker, IDialogService dialogService)
        {
            _evaluationUnsavedChangesChecker = evaluationUnsavedChangesChecker;
            _dialogService = dialogService;
        }

        /// <summary>
        /// Exposes the injected checker object as it was passed in.
        /// </summary>
        public IEvaluationUnsavedChangesChecker Model => _evaluationUnsavedChangesChecker;

        /// <summary>
        /// Callers going through the interface get the unsaved-changes check; true means a warning
        /// was shown.
        /// </summary>
        bool IEvaluationUnsavedChangesCheckerViewModel.HasUnsavedChangesThatTheUserWantsToSave() => HasUnsavedChangesCheckAndDisplayMessage();

        /// <summary>
        /// Returns false with no dialog when the status maps to no message; otherwise it shows the
        /// warning and returns true.
        /// </summary>
        public virtual bool HasPendingResultUpdatesCheckAndDisplayMessage()
        {
            var message = GetPendingResultUpdatesMessage();
            if (string.IsNullOrEmpty(message))
            {
                return false;
            }

            DisplayMessage(message);
            return true;
        }

        public virtual bool HasUnsavedChangesCheckAndDisplayMessage()
        {
            var message = GetUnsavedChangesMessage();
            if (string.IsNullOrEmpty(message))
            {
                return false;
            }

            DisplayMessage(message);
            return true;
        }

        /// <summary>
        /// None maps to null, so the caller returns false; any value other than the two handled
        /// cases throws.
        /// </summary>
        private string GetPendingResultUpdatesMessage()
        {
            switch (_evaluationUnsavedChangesChecker.PendingResultUpdatesPreventingExportStatus)
            {
                case PendingResultUpdatesStatus.None:
                    return null;
                case PendingResultUpdatesStatus.PendingResultUpdates:
                    return "Please review evaluation items with pending result updates before exporting.";
                default:
                    throw new NotSupportedException("State not supported.");
            }
        }

        /// <summary>
        /// Plain unsaved changes and unsaved version changes produce different instructions, and
        /// None produces null.
        /// </summary>
        private string GetUnsavedChangesMessage()
        {
            switch (_evaluationUnsavedChangesChecker.UnsavedChangesPreventingGxPExportStatus)
            {
                case UnsavedChangesStatus.None:
                    return null;
                case UnsavedChangesStatus.UnsavedChanges:
                    return "Please save the evaluation before exporting.";
                case UnsavedChangesStatus.UnsavedVersionChanges:
                    return "Please save a new version of the evaluation before exporting.";
                default:
                    throw new NotSupportedException("State not supported.");
            }
        }

        /// <summary>
        /// The box has a single Close button and a warning image; the dialog's response is not
        /// used, so the check's result depends only on the status.
        /// </summary>
        private void DisplayMessage(string message)
        {
            _dialogService.ShowMessageBox(message, new[] { new DialogCommandButtonViewModel(@"_Close", DialogResponse.Close, false, true) }, DialogImage.Warning);
        }
    }
}
