/*
 * Saves an evaluation method to an XML file the user picks. It shows a save dialog and an
 * indeterminate progress indicator, runs the save on a worker thread, and then closes the
 * progress. IO and access errors are reported in a message box. SaveMethodFile starts this work
 * and returns without waiting for it to finish.
 */
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Services;
using System;

namespace Solrato.Platform20.Evaluation.Workflow.Models
{
    public class PredefinedMethodFileSaver
    {
        private readonly MainModel _model;
        private readonly IDialogService _dialogService;
        private readonly IProgressService _progressService;

        public PredefinedMethodFileSaver(MainModel model, IDialogService dialogService, IProgressService progressService)
        {
            _model = model;
            _dialogService = dialogService;
            _progressService = progressService;
        }

        public void SaveMethodFile(Guid evaluationMethodId, string description)
        {
            SaveAsync(evaluationMethodId, description);
        }

        /// <summary>
        /// Because this is async void, the caller cannot await it; exceptions other than
        /// IOException and UnauthorizedAccessException are not caught here and propagate out of the
        /// method after the progress is closed.
        /// </summary>
        private async void SaveAsync(Guid evaluationMethodId, string description)
        {
            var fileName = "";
            // fileName starts empty and is filled by the dialog through ref. The nullable result
            // counts only when it is true, so false or null skips saving.
            var shouldSave = _dialogService.ShowSaveToFileDialog(ref fileName, "Predefined method|*.xml", "xml",
                "Save evaluation method");
            if (shouldSave == true)
            {
                string errorMessage = null;
                try
                {
                    _progressService.Show("Saving", "Saving to " + fileName, false);
                    _progressService.UpdateIndeterminate();
                    // The save runs off the calling thread; execution resumes after it finishes,
                    // so closing the progress and showing any error happen afterwards.
                    await System.Threading.Tasks.Task.Run(() =>
                    {
                        _model.SavePredefinedMethod(evaluationMethodId, new System.IO.FileInfo(fileName), description);
                    });
                }
                catch (Exception ex) when (ex is System.IO.IOException || ex is UnauthorizedAccessException)
                {
                    errorMessage = "Failed to save the evaluation method to " + fileName + "." + Environment.NewLine + ex.Message;
                }
                finally
                {
                    // Runs on success and on both caught and uncaught errors, so the progress
                    // indicator never stays open.
                    _progressService.Close();
                }
                // The error is shown after the progress is closed, so it does not appear behind it.
                if (errorMessage != null)
                {
                    _dialogService.ShowMessageBoxError(errorMessage);
                }
            }
        }
    }
}
