/*
 * Exports an evaluation method as a predefined-method XML file. A file name is built from the
 * method name and offered in a save dialog. After the user confirms, the save runs on a worker
 * thread while an indeterminate progress display is shown. SaveMethodFile starts this work and
 * returns at the first await, without waiting for the save to finish.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Services;

namespace Solrato.Platform20.Evaluation.MainBusiness.Models;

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

    public void SaveMethodFile(Guid evaluationMethodId, string evaluationMethodName, string description)
    {
        SaveAsync(evaluationMethodId, evaluationMethodName, description);
    }

    /// <summary>
    /// Only IOException and UnauthorizedAccessException are caught and shown as a message; other
    /// exceptions are not handled here.
    /// </summary>
    private async void SaveAsync(Guid evaluationMethodId, string evaluationMethodName, string description)
    {
        // Every character that is invalid in a file name is removed. For example, on Windows
        // "A/B:1" becomes "AB1".
        var fileName = Path.GetInvalidFileNameChars().Aggregate(evaluationMethodName, (current, c) => current.Replace(c.ToString(System.Globalization.CultureInfo.InvariantCulture), ""));
        // fileName is passed by ref, so whatever the dialog returns is the path used below. The
        // result is a nullable bool, and only true continues; false or null ends the save
        // silently.
        var fileNameResult = _dialogService.ShowSaveToFileDialog(ref fileName, "Predefined method|*.xml", "xml", "Save evaluation method", null);
        if (fileNameResult == true)
        {
            string errorMessage = null;
            try
            {
                _progressService.Show("Saving", $"Saving to {fileName}", false);
                _progressService.UpdateIndeterminate();

                // The save runs on the thread pool so the UI thread stays free while the progress
                // display is open.
                await Task.Run(() => { _model.SavePredefinedMethod(evaluationMethodId, new FileInfo(fileName), description); });
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                errorMessage = $"Failed to save the evaluation method to {fileName}.{Environment.NewLine}{ex.Message}";
            }
            finally
            {
                // The progress display is closed on both success and failure.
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
