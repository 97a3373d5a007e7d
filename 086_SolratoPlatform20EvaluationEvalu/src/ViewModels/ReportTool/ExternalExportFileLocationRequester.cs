/*
 * Asks the user, through the save dialog, where to export an evaluation as JSON or XML. The dialog
 * is shown again and again until the user cancels or confirms a path that either does not exist
 * yet or may be replaced. The chosen filter sets the format and the file extension, and it is also
 * stored on the dialog service as the default for the next time.
 */
using System.IO;

using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Evaluation.ReportDataExport.ExportService;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.ReportTool
{
    public static class ExternalExportFileLocationRequester
    {
        private const string FileExtensionJson = ".json";
        private const string FileExtensionXml = ".xml";

        public static ExternalExportFileLocation RequestExternalExportFileLocation(IDialogService dialogService, string fileName)
        {
            var filter = "JSON file|*.json|" +
                         $"XML file|*.xml";
            // The filter starts on XML (index 2) only if the last export used ".xml", and on JSON
            // (index 1) otherwise. The index is 1-based and follows the order of the entries in
            // the filter string.
            var selectedFileFilterIndex = GetSelectedFileFilterIndex(dialogService, FileExtensionXml);
            const string title = "Export evaluation to JSON or XML";

            bool validInputForFile = true;
            // This flag only becomes false on cancel. A refused overwrite keeps it true, so the
            // dialog opens again.
            while (validInputForFile)
            {
                var showDialogResult = dialogService.ShowSaveToFileDialog(
                    ref fileName,
                    filter,
                    dialogService.DefaultExtensionForXmlOrJsonExport,
                    title,
                    null,
                    ref selectedFileFilterIndex,
                    false);
                // A null or false dialog result counts as cancel, which ends the loop and makes
                // the method return null.
                if (showDialogResult != null && showDialogResult.Value)
                {
                    bool validFileExtension = false;
                    // Any index other than 1 or 2 leaves validFileExtension false, so the dialog
                    // is shown again.
                    switch (selectedFileFilterIndex)
                    {
                        case 1:
                            // Storing the choice means GetSelectedFileFilterIndex preselects the
                            // same format on the next call.
                            dialogService.DefaultExtensionForXmlOrJsonExport = FileExtensionJson;
                            fileName = AddExtensionToFileName(fileName, FileExtensionJson);
                            validFileExtension = IsOkToSaveFile(dialogService, fileName);
                            break;
                        case 2:
                            dialogService.DefaultExtensionForXmlOrJsonExport = FileExtensionXml;
                            fileName = AddExtensionToFileName(fileName, FileExtensionXml);
                            validFileExtension = IsOkToSaveFile(dialogService, fileName);
                            break;
                    }

                    if (validFileExtension)
                    {
                        // The format is derived again from the index: 1 gives JSON, and anything
                        // else reaching here can only be 2, which gives XML.
                        return new ExternalExportFileLocation(
                                    selectedFileFilterIndex == 1 ? ExternalExportFormat.Json : ExternalExportFormat.Xml, 
                                    fileName);
                    }

                    // Removing the directory part means the reopened dialog starts from the bare
                    // name, with the extension already added.
                    fileName = Path.GetFileName(fileName);
                }
                else
                {
                    validInputForFile = false;
                }
            }

            return null;
        }

        private static int GetSelectedFileFilterIndex(IDialogService dialogService, string fileExtensionXml)
        {
            var selectedFileFilterIndex = 1;
            if (dialogService.DefaultExtensionForXmlOrJsonExport == fileExtensionXml)
            {
                selectedFileFilterIndex = 2;
            }
            return selectedFileFilterIndex;
        }

        /// <summary>
        /// The extension is compared without regard to case. For example, "run.JSON" with ".json"
        /// stays as it is, while "run.xml" with ".json" becomes "run.xml.json".
        /// </summary>
        private static string AddExtensionToFileName(string fileName, string fileExtension)
        {
            if (!string.Equals(
                    Path.GetExtension(fileName),
                    fileExtension,
                    System.StringComparison.OrdinalIgnoreCase))
            {
                fileName += fileExtension;
            }

            return fileName;
        }

        private static bool IsOkToSaveFile(IDialogService dialogService, string fileName)
        {
            const string replace = "Replace";
            const string cancel = "Cancel";
            // A file that does not exist is accepted straight away. For an existing file, only the
            // Replace button returns true; Cancel maps to Hidden, so the caller re-shows the
            // dialog.
            return !File.Exists(fileName) || 
                   dialogService.ShowMessageBox(
                                    $"'{fileName}' already exists. Do you want to replace it?",
                                    new[]
                                    {
                                        new DialogCommandButtonViewModel(replace, DialogResponse.Replace, false, true),
                                        new DialogCommandButtonViewModel(cancel, DialogResponse.Hidden, true)
                                    },
                                    DialogImage.Question) == DialogResponse.Replace;
        }
    }
}
