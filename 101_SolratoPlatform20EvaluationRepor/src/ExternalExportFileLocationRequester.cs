/*
 * Asks the user, through a save-file dialog, where to export an evaluation and in which format,
 * JSON or XML. The constructor builds an ordered list of filter entries.
 * RequestExternalExportFileLocation joins their filter strings into one dialog filter and
 * preselects the entry remembered in the dialog service. It then maps the chosen 1-based filter
 * index back to an entry, appends that format's extension and asks before replacing an existing
 * file. The chosen filter string is written back to the dialog service as the next default, and a
 * null result means the user cancelled.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Evaluation.ReportDataExport.ExportService;

namespace Solrato.Platform20.Evaluation.ReportToolPresentation.ViewModels
{
    public class ExternalExportFileLocationRequester
    {
        private const string FileExtensionJson = ".json";
        private const string FileExtensionXml = ".xml";

        /// <summary>
        /// Filter entries in dialog order; the dialog's 1-based filter index n refers to element
        /// n-1.
        /// </summary>
        private readonly List<FileFilterData> _fileFilterOrderedList;

        private class FileFilterData
        {
            public string FileFilter { get; }
            public ExternalExportFormat ExternalExportFormat { get; }
            public string FileExtension { get; }

            public FileFilterData(string fileFilter, ExternalExportFormat externalExportFormat, string fileExtension)
            {
                FileFilter = fileFilter;
                ExternalExportFormat = externalExportFormat;
                FileExtension = fileExtension;
            }
        }

        /// <summary>
        /// The version numbers only appear in the filter labels; the first four entries are JSON
        /// and the last one is XML.
        /// </summary>
        public ExternalExportFileLocationRequester(int latestDataFormatVersion, int previousDataFormatVersion)
        {
            string fileFilterLatestVersion = $"JSON file [latest version {latestDataFormatVersion}]|*{FileExtensionJson}";
            string fileFilterLatestAllDataVersion = $"JSON file, including run data [latest version {latestDataFormatVersion}]|*{FileExtensionJson}";
            string fileFilterLatestNoChartVersion = $"JSON file, excluding chart data [latest version {latestDataFormatVersion}]|*{FileExtensionJson}";
            string fileFilterJsonVersion235 = $"JSON file [previous version {previousDataFormatVersion}]|*{FileExtensionJson}";
            string fileFilterXmlVersion235 = $"XML file [previous version {previousDataFormatVersion}]|*{FileExtensionXml}";
            
            // Ordering of the FileFilterData items is critical.  
            // The order must match the index of the filter strings used when saving the file.
            _fileFilterOrderedList = new List<FileFilterData>
            {
                new FileFilterData(fileFilterLatestVersion, ExternalExportFormat.Json, FileExtensionJson),
                new FileFilterData(fileFilterLatestAllDataVersion, ExternalExportFormat.Json, FileExtensionJson),
                new FileFilterData(fileFilterLatestNoChartVersion, ExternalExportFormat.Json, FileExtensionJson),
                new FileFilterData(fileFilterJsonVersion235, ExternalExportFormat.Json, FileExtensionJson),
                new FileFilterData(fileFilterXmlVersion235, ExternalExportFormat.Xml, FileExtensionXml)
            };
        }

        public ExternalExportFileLocation RequestExternalExportFileLocation(IDialogService dialogService, string fileName)
        {
            IEnumerable<string> orderedListOfFileFilters = _fileFilterOrderedList.Select(f => f.FileFilter);

            // Each filter is "label|pattern", so joining with "|" gives the
            // label|pattern|label|pattern form a save dialog takes; five entries give ten
            // segments.
            string combinedFileFilter = string.Join("|", orderedListOfFileFilters);

            // Passed by ref, so after the dialog closes it holds the filter the user picked.
            int defaultSelectedFileFilterIndex = GetDefaultSelectedFileFilterIndex(dialogService);

            bool dialogOk = true;
            // Loops only to show the dialog again when the user declines to replace an existing
            // file; fileName and the index keep the last choice.
            while (dialogOk)
            {
                bool? dialogResponse = dialogService.ShowSaveToFileDialog(ref fileName, combinedFileFilter,
                    dialogService.DefaultExtensionForXmlOrJsonExport, "Export evaluation to JSON or XML", null, ref defaultSelectedFileFilterIndex, false);
                // A false or null response ends the loop and the method returns null.
                if (dialogResponse == true)
                {
                    FileFilterData selectedFileFilterData = GetFileFilterData(defaultSelectedFileFilterIndex);
                    string selectedFileFilter = selectedFileFilterData.FileFilter;
                    // Stores the filter string itself, which GetDefaultSelectedFileFilterIndex
                    // matches on the next request.
                    dialogService.DefaultExtensionForXmlOrJsonExport = selectedFileFilter;
                    ExternalExportFormat externalExportFormat = selectedFileFilterData.ExternalExportFormat;
                    string fileNameWithExtensionAdded = AddExtensionToFileName(fileName, externalExportFormat);
                    // Declining replacement re-opens the dialog instead of returning.
                    if (IsOkToSaveFile(dialogService, fileNameWithExtensionAdded) == false)
                    {
                        continue;
                    }
                    
                    return new ExternalExportFileLocation(externalExportFormat, fileNameWithExtensionAdded);
                }
                dialogOk = false;
            }
            return null;
        }

        /// <summary>
        /// Index 1 gives element 0; an index outside 1 to 5 throws ArgumentOutOfRangeException.
        /// </summary>
        private FileFilterData GetFileFilterData(int selectedFilterIndex) =>
            _fileFilterOrderedList[selectedFilterIndex - 1];

        /// <summary>
        /// Returns the 1-based position of the entry whose filter string equals the stored default,
        /// so the XML entry gives 5; with no match, including a null default, it returns 1, the
        /// first JSON entry.
        /// </summary>
        private int GetDefaultSelectedFileFilterIndex(IDialogService dialogService)
        {
            FileFilterData defaultFilterData =
                _fileFilterOrderedList.SingleOrDefault(f => f.FileFilter == dialogService.DefaultExtensionForXmlOrJsonExport);
            if (defaultFilterData != null)
            {
                int index = _fileFilterOrderedList.IndexOf(defaultFilterData) + 1;
                return index;
            }
            return 1;
        }

        private string AddExtensionToFileName(string fileName, ExternalExportFormat exportFormat)
        {
            // Several filters share a format (all JSON filters are Json), so the first one gives the
            // extension; a missing format would throw here.
            string fileExtension = _fileFilterOrderedList.First(f => f.ExternalExportFormat == exportFormat).FileExtension;
            // Compared case-insensitively: "data.JSON" is kept, "data" becomes "data.json", and
            // "data.xml" saved as JSON becomes "data.xml.json".
            if (string.Equals(Path.GetExtension(fileName), fileExtension, System.StringComparison.OrdinalIgnoreCase) == false)
            {
                fileName += fileExtension;
            }
            return fileName;
        }
        
        /// <summary>
        /// Returns true without asking when no file exists at the path; otherwise saving goes ahead
        /// only if the user picks Replace (DialogResponse.Ok).
        /// </summary>
        private static bool IsOkToSaveFile(IDialogService dialogService, string fileName)
        {
            if (File.Exists(fileName) == false)
            { return true; }

            DialogResponse dialogResponse = dialogService.ShowMessageBox(
                $"'{fileName}' already exists. Do you want to replace it?",
                new[]
                {
                    new DialogCommandButtonViewModel("Replace", DialogResponse.Ok, false, true),
                    new DialogCommandButtonViewModel("Cancel", DialogResponse.Cancel, true, false)
                },
                DialogImage.Question);

            return dialogResponse == DialogResponse.Ok;
        }
    }

    /// <summary>
    /// Result of a completed request: the chosen export format and the dialog's file name with that
    /// format's extension ensured.
    /// </summary>
    public class ExternalExportFileLocation
    {
        public ExternalExportFormat ExternalExportFormat { get; }
        public string AbsoluteFileLocation { get; }

        public ExternalExportFileLocation(ExternalExportFormat externalExportFormat, string absoluteFileLocation)
        {
            ExternalExportFormat = externalExportFormat;
            AbsoluteFileLocation = absoluteFileLocation;
        }
    }
}
