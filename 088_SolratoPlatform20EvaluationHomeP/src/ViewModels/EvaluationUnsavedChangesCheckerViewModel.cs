/*
 * Runs the checks made before an evaluation is exported and talks to the user through the dialog
 * service. A pending-result-updates status from the checker shows an error message box and makes
 * the check return true. An unsaved-changes status asks the user whether to export anyway. Both
 * public checks are virtual, so subclasses can replace them.
 */
using System;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;


namespace Solrato.Platform20.Evaluation.HomePresentation.ViewModels {
  public class EvaluationUnsavedChangesCheckerViewModel : PropertyChangedNotifier, IEvaluationUnsavedChangesCheckerViewModel {
    private readonly IEvaluationUnsavedChangesChecker _evaluationUnsavedChangesChecker;
    private readonly IDialogService _dialogService;

    public EvaluationUnsavedChangesCheckerViewModel(IEvaluationUnsavedChangesChecker evaluationUnsavedChangesChecker, IDialogService dialogService) {
      _evaluationUnsavedChangesChecker = evaluationUnsavedChangesChecker;
      _dialogService = dialogService;
    }

    public IEvaluationUnsavedChangesChecker Model => _evaluationUnsavedChangesChecker;

    /// <summary>
    /// Shows the message and returns true only when the checker reports pending result updates;
    /// None returns false without a dialog, and any other status throws NotSupportedException.
    /// </summary>
    public virtual bool HasPendingResultUpdatesCheckAndDisplayMessage() {
      var message = GetPendingResultUpdatesMessage();
      if(string.IsNullOrEmpty(message)) {
        return false;
      }

      DisplayMessage(message);

      return true;
    }

    /// <summary>
    /// The &amp;&amp; short-circuit shows the dialog only for UnsavedChanges. The result is true
    /// when the user declines to export, meaning the caller should not go ahead; every other status
    /// returns false.
    /// </summary>
    public virtual bool HasUnsavedChangesThatTheUserWantsToSave() {
      return _evaluationUnsavedChangesChecker.UnsavedChangesPreventingGxPExportStatus == UnsavedChangesStatus.UnsavedChanges &&
             !DoesUserWantToExportWithUnsavedChanges();
    }

    private string GetPendingResultUpdatesMessage() {
      switch(_evaluationUnsavedChangesChecker.PendingResultUpdatesPreventingExportStatus) {
        case PendingResultUpdatesStatus.None:
          return null;
        case PendingResultUpdatesStatus.PendingResultUpdates:
          const string pendingResultUpdatesMessage = "Please review evaluation items with pending result updates before exporting.";
          return pendingResultUpdatesMessage;
        default:
          const string notSupportedMessage = "State not supported.";
          throw new NotSupportedException(notSupportedMessage);
      }
    }

    private void DisplayMessage(string message) {
      // One Close button, marked as the cancel button, so the box can be dismissed without a
      // choice.
      var closeButtonViewModel = new DialogCommandButtonViewModel("_Close", DialogResponse.OkOrCloseButtonClicked, isDefault: false, isCancel: true);
      _dialogService.ShowMessageBox(message, new[] { closeButtonViewModel }, DialogImage.Error);
    }

    /// <summary>
    /// Export maps to OkOrCloseButtonClicked. Cancel is both the default and the cancel button and
    /// maps to No, so any response other than Export counts as not exporting.
    /// </summary>
    private bool DoesUserWantToExportWithUnsavedChanges() {
      const string caption = "The evaluation has unsaved changes. Do you want to export anyway?";

      var exportAnywayButtonViewModel = new DialogCommandButtonViewModel("Export", DialogResponse.OkOrCloseButtonClicked, isDefault: false, isCancel: false);
      var closeButtonViewModel = new DialogCommandButtonViewModel("_Cancel", DialogResponse.No, isDefault: true, isCancel: true);
      return _dialogService.ShowMessageBox(caption, new[] { exportAnywayButtonViewModel, closeButtonViewModel }, DialogImage.Question) == DialogResponse.OkOrCloseButtonClicked;
    }
  }
}
