/*
 * Runs the file dialogs and background work for exporting a prediction model to a file and
 * importing one from a file. Each method shows a dialog and returns early unless the user confirms
 * it. It then shows an indeterminate progress window while the data manager's Export or Import
 * runs on a thread-pool task, and closes that window in a finally block even if the work throws.
 * Import turns the data manager's pair of id and message into a single id: on failure it shows the
 * message in an error box and returns Guid.Empty.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.PredictionModelsEditor.ViewModels
{
    internal sealed class ExportImportPredictionModelHandler
    {
        private readonly IMachineLearningForPredictionModelsEditorDataManager _dataManager;
        private readonly IDialogService _dialogService;
        private readonly IProgressService _progressService;

        public ExportImportPredictionModelHandler(IMachineLearningForPredictionModelsEditorDataManager dataManager,
                                                  IDialogService dialogService,
                                                  IProgressService progressService)
        {
            _dataManager = dataManager;
            _dialogService = dialogService;
            _progressService = progressService;
        }

        public async Task Export(Guid predictionModelId, string predictionModelName)
        {
            // Removes every character that is not allowed in file names to build the suggested
            // name; for example, "Sales/Q1" becomes "SalesQ1". The dialog may replace fileName
            // through ref.
            var fileName = Path.GetInvalidFileNameChars()
                               .Aggregate(predictionModelName, (current, c) => current.Replace(c.ToString(), ""));

            var result = _dialogService.ShowSaveToFileDialog(ref fileName,
                                                             "Solrato Insight prediction model file (*.BIDpredmodel) |*.BIDpredmodel",
                                                             ".BIDpredmodel", "Export prediction model to file");

            // Any result other than true, including a dismissed dialog, ends the export without
            // doing anything.
            if (result != true)
                return;

            BusyMouseCursor.Show();
            try
            {
                _progressService.Show("Exporting prediction model to file", Path.GetFileName(fileName));
                _progressService.UpdateIndeterminate();
                // Task.Run keeps the UI thread free; an exception from Export reaches the caller
                // after the progress window is closed.
                await Task.Run(() => _dataManager.Export(predictionModelId, fileName));
            }
            finally
            {
                _progressService.Close();
            }
        }

        public async Task<Guid> Import()
        {
            var fileName = string.Empty;

            var result = _dialogService.ShowOpenFromFileDialog(ref fileName,
                                                               "Solrato Insight prediction model file (*.BIDpredmodel) |*.BIDpredmodel",
                                                               ".BIDpredmodel", "Import prediction model from file");

            // Guid.Empty tells the caller that nothing was imported.
            if (result != true)
                return Guid.Empty;

            BusyMouseCursor.Show();
            Guid newPredicitonModelId;
            string errorMessage;
            try
            {
                _progressService.Show("Importing prediction model from file", Path.GetFileName(fileName));
                _progressService.UpdateIndeterminate();
                // Item1 is the new model id and Item2 is the error text used when the id is empty.
                var importResult = await Task.Run(() => _dataManager.Import(fileName));
                newPredicitonModelId = importResult.Item1;
                errorMessage = importResult.Item2;
            }
            finally 
            { 
                _progressService.Close();
            }

            // An empty id is the only failure signal, and errorMessage is appended to the error
            // box text.
            if (newPredicitonModelId != Guid.Empty)
                return newPredicitonModelId;
            
            _dialogService.ShowMessageBoxError("The Import failed.\n" + errorMessage);
            return Guid.Empty;
        }
    }
}
