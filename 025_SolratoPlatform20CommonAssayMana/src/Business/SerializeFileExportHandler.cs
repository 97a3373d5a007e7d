/*
 * Exports database items (runs, evaluations, run methods and evaluation methods) to files and
 * imports such files back into a folder, with folder or file dialogs and a progress display around
 * the work. Bulk export rebuilds each item's folder path under a root the user picks, cleans file
 * and folder names, numbers copies instead of overwriting, and writes each file on a worker
 * thread. The single-item exports ask for one target file instead. Import picks a handler by file
 * extension, with a separate parser for .blr files, and turns each failure into a per-file text.
 * Bulk export and import collect these texts in the static Messages list. Each of those two entry
 * points resets the list before use and reads it afterwards to build the closing message.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
using Solrato.Platform20.Common.AssayManagement.ViewModels;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Import;
using Solrato.Platform20.Common.Resources.Exceptions;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Models;
using ResourceDialogService = Solrato.Platform20.Common.Resources.DialogService;

namespace Solrato.Platform20.Common.AssayManagement.Business
{
    public static class SerializeFileExportHandler
    {
        #region Constants

        /// <summary>
        /// Bulk export passes these suffixes to HandleFileExists, and the save dialogs get them as
        /// default extensions. DoImport matches upper-cased forms of all eight, so a Version1
        /// extension and its counterpart go to the same import handler.
        /// </summary>
        private const string RunExtension = ".BIDrun";
        private const string RunVersion1Extension = ".B8Krun";
        private const string MethodExtension = ".BIDmeth";
        private const string MethodVersion1Extension = ".B8Kmeth";
        private const string EvaluationExtension = ".BIDeval";
        private const string EvaluationVersion1Extension = ".B8Keval";
        private const string EvaluationMethodExtension = ".BIDevalmeth";
        private const string EvaluationMethodVersion1Extension = ".B8Kevalmeth";

        #endregion


        /// <summary>
        /// One static list shared by the bulk export and import helpers; each helper appends
        /// user-facing text for a renamed name or a failed item. SerializeItems and
        /// OpenExportFileAndImportData assign a new list before they start, so text from an earlier
        /// run is dropped. The single-item exports neither read nor write it.
        /// </summary>
        private static List<string> Messages { get; set; }

        #region Export combined file items

        /// <summary>
        /// Writes each item to its own file under a folder the user picks, below that item's
        /// rebuilt folder path. Items are handled one at a time in list order: name cleanup, folder
        /// creation, then an awaited write on a worker thread, so files are written one after
        /// another. Returns at once, with no dialog, for a null or empty list or when the folder
        /// dialog is not confirmed or gives a blank path.
        /// </summary>
        public static async void SerializeItems(List<IBrowseDataItem> items, IDialogService dialogService,
           IProgressService progressService, string databaseConnectionString, IEnumerable<FolderViewModel> folders)
        {
            if (items == null || items.Count == 0)
            {
                return;
            }

            // Reset here, before the loop, because GetFileName, GetDirectoryPath, CreateDirectory
            // and SerializeItemToFile all append to it during the export.
            Messages = new List<string>();
            using (var browserDialog = new FolderBrowserDialog())
            {
                if (browserDialog.ShowDialog() != DialogResult.OK || string.IsNullOrWhiteSpace(browserDialog.SelectedPath))
                {
                    return;
                }

                // A cancel request from the progress dialog only sets this token. The loop checks
                // it before each item, and Task.Run only checks it before starting, so a write
                // already running finishes rather than being cut off.
                var tokenSource = new CancellationTokenSource();
                // A named local function, so that the same delegate can be removed again in the
                // finally block.
                void progressServiceOnCancelRequested(object _, EventArgs __) => tokenSource.Cancel();
                try
                {
                    progressService.CancelRequested += progressServiceOnCancelRequested;

                    // The counter is raised before the cancel check and the progress update, so it
                    // shows a 1-based position: with 4 items the bar goes 25, 50, 75, 100.
                    var counter = 0;
                    var totalNumber = items.Count;

                    var folderViewModels = folders.ToList();

                    var renamedFolders = new List<OriginalValueAndChangedValue>();

                    foreach (var item in items)
                    {
                        counter++;

                        // On cancel, only the messages collected so far are shown, in a plain info
                        // box rather than the copyable dialog used after a full run. The finally
                        // block still unsubscribes and closes the progress display.
                        if (tokenSource.IsCancellationRequested)
                        {
                            if (Messages.Count > 0)
                            {
                                var message = Messages.Aggregate(string.Empty, (current, text) => current + text + Environment.NewLine);
                                dialogService.ShowMessageBoxInfo(message);
                            }
                            return;
                        }
                        // Padding to 40 and then cutting to 33 characters keeps Substring from
                        // throwing on short names and trims long ones. For example, "Run A"
                        // becomes "Run A" followed by 28 spaces.
                        progressService.Show(string.Format(CultureInfo.CurrentCulture, "Exporting file {0} of {1}", counter, totalNumber), item.Name.PadRight(40, ' ').Substring(0, 33), true);
                        // Percentage complete, for example item 3 of 8 gives 37.5.
                        progressService.Update(100.0 * counter / totalNumber);

                        // The cleaned name has no extension yet. HandleFileExists later adds the
                        // type-specific suffix and, if needed, a copy number.
                        var fileName = GetFileName(item);
                        var directoryPath = GetDirectoryPath(folderViewModels, item, renamedFolders, browserDialog);
                        var filePath = Path.Combine(directoryPath, fileName);

                        // If the folder cannot be created, CreateDirectory has already logged why
                        // and the item is skipped, while the loop goes on to the next item.
                        if (CreateDirectory(directoryPath, fileName))
                        {
                            // Awaiting each write keeps the files in order and lets the UI thread
                            // refresh the progress between items.
                            await SerializeItemToFile(databaseConnectionString, item, filePath, tokenSource);
                        }
                    }

                    // Renames and failures are reported together in one dialog whose text can be
                    // copied.
                    if (Messages.Count > 0)
                    {
                        using (var messageBoxWithCopyTextViewModel = new ResourceDialogService.MessageBoxWithCopyTextViewModel(
                            "Some files and/or folders are invalid for the file system. The following changes have been made:\n\n" +
                            Messages.Aggregate(string.Empty, (current, message) => current + message + Environment.NewLine), DialogImage.Information))
                        {
                            dialogService.ShowModalDialog(messageBoxWithCopyTextViewModel);
                        }
                    }
                }
                finally
                {
                    // Runs after normal completion, after the return on cancel, and when an
                    // exception escapes the loop.
                    progressService.CancelRequested -= progressServiceOnCancelRequested;
                    progressService.Close();
                    tokenSource = null;
                }
            }
        }

        /// <summary>
        /// Shortens and cleans the item name through the shared path helper with a limit of 100,
        /// the same limit used for folder segments. When the result differs from the original it
        /// records a rename message, once per item, so a name shared by several items is reported
        /// several times.
        /// </summary>
        private static string GetFileName(IBrowseDataItem item)
        {
            var fileName = ValidationPathAndFileHelper.UpdateValuesIfNeeded(100, new List<string> { item.Name }).First();
            if (!fileName.Equals(item.Name))
            {
                var message = string.Format(
                    CultureInfo.CurrentCulture,
                    "File name \"" + item.Name + "\" changed to \"" + fileName + "\"  " + Environment.NewLine);
                Messages.Add(message);
            }

            return fileName;
        }

        /// <summary>
        /// Builds the target directory as the chosen root plus the item's folder chain, with each
        /// segment cleaned like file names. An item whose FolderId matches no folder view model
        /// goes straight into the root. renamedFolders lives for the whole export, so a folder
        /// renamed for five items produces one message, not five.
        /// </summary>
        private static string GetDirectoryPath(List<FolderViewModel> folderViewModels, IBrowseDataItem item, List<OriginalValueAndChangedValue> renamedFolders, FolderBrowserDialog browserDialog)
        {
            string directoryPath;
            var folder = folderViewModels.FirstOrDefault(f => f.FolderItem.FolderId == item.FolderId);
            if (folder != null)
            {
                var folderPath = folder.GetFolderPathAsList;
                var folderPathFixed = ValidationPathAndFileHelper.UpdateValuesIfNeeded(100, folderPath);

                var changesBetweenLists = ValidationPathAndFileHelper.GetChangesBetweenLists(folderPath, folderPathFixed);
                foreach (var changedValue in changesBetweenLists)
                {
                    // Duplicates are checked on the original and changed values together, so one
                    // original name cleaned to two different results is reported twice.
                    if (!renamedFolders.Any(x => x.OriginalValue == changedValue.OriginalValue && x.ChangedValue == changedValue.ChangedValue))
                    {
                        renamedFolders.Add(new OriginalValueAndChangedValue(changedValue.OriginalValue, changedValue.ChangedValue));
                        var message = string.Format(
                            CultureInfo.CurrentCulture,
                            "Folder name \"" + changedValue.OriginalValue + "\" changed to \"" + changedValue.ChangedValue + "\"  " + Environment.NewLine);
                        Messages.Add(message);
                    }
                }

                // The inner Combine joins the cleaned segments in order. For example, root C:\Out
                // with segments Assays and Batch gives C:\Out\Assays\Batch.
                directoryPath = Path.Combine(browserDialog.SelectedPath, Path.Combine(folderPathFixed.ToArray()));
            }
            else
            {
                // With a single argument, Path.Combine returns the selected path unchanged.
                directoryPath = Path.Combine(browserDialog.SelectedPath);
            }

            return directoryPath;
        }

        /// <summary>
        /// Makes sure the directory exists and reports whether the item may be written. Every
        /// failure is turned into a message naming the folder and the skipped file and returns
        /// false instead of throwing, so one bad path does not stop the rest of the export.
        /// </summary>
        private static bool CreateDirectory(string directoryPath, string fileName)
        {
            try
            {
                if (!Directory.Exists(directoryPath))
                {
                    Directory.CreateDirectory(directoryPath);
                }
            }
            catch (DirectoryNotFoundException)
            {
                // DirectoryNotFoundException and PathTooLongException get the same length hint;
                // any other exception below adds its own message instead.
                var message = string.Format(
                    CultureInfo.CurrentCulture,
                    "Failed to create folder \"" + directoryPath + "\", it may be too long for the file system. "
                    + "The file \"" + fileName + "\" is not exported. " + Environment.NewLine);
                Messages.Add(message);
                return false;
            }
            catch (PathTooLongException)
            {
                var message = string.Format(
                    CultureInfo.CurrentCulture,
                    "Failed to create folder \"" + directoryPath + "\", it may be too long for the file system. "
                    + "The file \"" + fileName + "\" is not exported. " + Environment.NewLine);
                Messages.Add(message);
                return false;
            }
            catch (Exception ex)
            {
                var message = string.Format(
                    CultureInfo.CurrentCulture,
                    "Failed to create folder \"" + directoryPath + "\". "
                    + "The file \"" + fileName + "\" is not exported. Message: " + ex.Message + Environment.NewLine);
                Messages.Add(message);
                return false;
            }

            return true;
        }


        /// <summary>
        /// Picks the writer by the item's runtime type and runs it on a worker thread with the
        /// cancellation token. The final path is resolved inside the task by HandleFileExists,
        /// right before the write on the same thread. Every error is turned into a message rather
        /// than rethrown, so the export loop continues. Cancellation adds no message.
        /// </summary>
        private static async Task SerializeItemToFile(string databaseConnectionString, IBrowseDataItem item, string filePath, CancellationTokenSource tokenSource)
        {
            try
            {
                if (item is RunBrowseData)
                {
                    await Task.Run(() =>
                    {
                        var folder = HandleFileExists(filePath, RunExtension);
                        SaveRunToFile(databaseConnectionString, item.Id, folder);
                    }, tokenSource.Token);
                }
                else if (item is EvaluationBrowseData)
                {
                    await Task.Run(() =>
                    {
                        var folder = HandleFileExists(filePath, EvaluationExtension);
                        // A null version means SaveEvaluationToFile, when it has to rebuild the
                        // current data, takes the highest-numbered stored version.
                        SaveEvaluationToFile(databaseConnectionString, item.Id, null, folder);
                    }, tokenSource.Token);
                }
                else if (item is RunMethodBrowseData)
                {
                    await Task.Run(() =>
                    {
                        var folder = HandleFileExists(filePath, MethodExtension);
                        SaveMethodToFile(databaseConnectionString, item.Id, folder);
                    }, tokenSource.Token);
                }
                else if (item is EvaluationMethodBrowseData)
                {
                    await Task.Run(() =>
                    {
                        var folder = HandleFileExists(filePath, EvaluationMethodExtension);
                        SaveEvaluationMethodToFile(databaseConnectionString, item.Id, folder);
                    }, tokenSource.Token);
                }
                else 
                {
                    // An item of any other type ends in the general catch below and is reported as
                    // a failed export for this path.
                    throw new ArgumentOutOfRangeException();
                }

            }
            catch (OperationCanceledException)
            {
                // If user cancels operation, then exit without doing more.
            }
            catch (DirectoryNotFoundException)
            {
                // filePath here is the cleaned base path without the suffix or copy number that
                // HandleFileExists adds.
                var message = string.Format(
                    CultureInfo.CurrentCulture,
                    "Failed to export file \"" + filePath + "\", it may be too long for the file system. " + Environment.NewLine);
                Messages.Add(message);
            }
            catch (PathTooLongException)
            {
                var message = string.Format(
                    CultureInfo.CurrentCulture,
                    "Failed to export file \"" + filePath + "\", it may be too long for the file system. " + Environment.NewLine);
                Messages.Add(message);
            }
            catch (Exception ex)
            {
                var message = string.Format(
                    CultureInfo.CurrentCulture,
                    "Failed to export file \"" + filePath + "\". Message: " + ex.Message + Environment.NewLine);
                Messages.Add(message);
            }
        }

        #endregion

        #region Export One specific type

        /// <summary>
        /// Exports one run to a file the user names. Characters that are invalid in file names are
        /// removed from the run name to fill the dialog, so "Run/1" becomes "Run1". The dialog
        /// writes the chosen path back through ref fileName, which then goes to the writer as is,
        /// without the copy numbering used in bulk export. Failures appear directly in a message
        /// box and are not added to Messages.
        /// </summary>
        public static async void SerializeRun(RunBrowseData runBrowseData, IDialogService dialogService,
            IProgressService progressService, string databaseConnectionString)
        {
            var fileName = System.IO.Path.GetInvalidFileNameChars().Aggregate(runBrowseData.Name, (current, c) => current.Replace(c.ToString(CultureInfo.InvariantCulture), ""));
            var afterFileSave = dialogService.ShowSaveToFileDialog(ref fileName, "B8K run export file (*.BIDrun) |*.BIDrun", RunExtension, "Save run to file");
            // Anything other than true, including null, counts as cancelled.
            if (afterFileSave != true)
            {
                return;
            }

            try
            {
                // No cancellation token is used on this path. SaveRunToFile replaces this text
                // with the file name once it starts.
                progressService.Show("Export file", "", false);
                progressService.UpdateIndeterminate();
                // An exception thrown inside the worker task comes back at this await and is
                // caught below on the calling context.
                await Task.Run(() =>
                {
                    SaveRunToFile(databaseConnectionString, runBrowseData.Id, fileName, progressService);
                });
            }
            catch (Exception ex)
            {
                dialogService.ShowMessageBoxInfo(string.Format(CultureInfo.CurrentCulture, "Failed to export file \"{0}\". Message: {1}", fileName, ex.Message));
            }
            finally
            {
                progressService.Close();
            }
        }

        /// <summary>
        /// Same flow as SerializeRun, for an evaluation. It also passes the item's
        /// EvaluationVersion, so a rebuilt current data set comes from that version instead of the
        /// newest one.
        /// </summary>
        public static async void SerializeEvaluation(EvaluationBrowseData evaluationBrowseData, IDialogService dialogService,
            IProgressService progressService, string databaseConnectionString)
        {
            var fileName = System.IO.Path.GetInvalidFileNameChars().Aggregate(evaluationBrowseData.Name, (current, c) => current.Replace(c.ToString(CultureInfo.InvariantCulture), ""));
            var afterFileSave = dialogService.ShowSaveToFileDialog(
                ref fileName, 
                "Solrato Insight evaluation export file (*.BIDeval) |*.BIDeval", 
                EvaluationExtension,
                "Save evaluation to file");
            if (afterFileSave != true)
            {
                return;
            }

            try
            {
                progressService.Show("Export file", "", false);
                progressService.UpdateIndeterminate();
                await Task.Run(() =>
                {
                    SaveEvaluationToFile(databaseConnectionString, evaluationBrowseData.Id, evaluationBrowseData.EvaluationVersion, fileName, progressService);
                });
            }
            catch (Exception ex)
            {
                dialogService.ShowMessageBoxInfo(string.Format(CultureInfo.CurrentCulture, "Failed to export file \"{0}\". Message: {1}", fileName, ex.Message));
            }
            finally
            {
                progressService.Close();
            }
        }

        /// <summary>
        /// Same flow as SerializeRun, for a run method.
        /// </summary>
        public static async void SerializeMethod(RunMethodBrowseData runMethodBrowseData, IDialogService dialogService,
            IProgressService progressService, string databaseConnectionString)
        {
            var fileName = System.IO.Path.GetInvalidFileNameChars().Aggregate(runMethodBrowseData.Name, (current, c) => current.Replace(c.ToString(CultureInfo.InvariantCulture), ""));
            var afterFileSave = dialogService.ShowSaveToFileDialog(ref fileName, "B8K method export file (*.BIDmeth) |*.BIDmeth", MethodExtension, "Save method to file");
            if (afterFileSave != true)
            {
                return;
            }

            try
            {
                progressService.Show("Export file", "", false);
                progressService.UpdateIndeterminate();
                await Task.Run(() =>
                {
                    SaveMethodToFile(databaseConnectionString, runMethodBrowseData.Id, fileName, progressService);
                });
            }
            catch (Exception ex)
            {
                dialogService.ShowMessageBoxInfo(string.Format(CultureInfo.CurrentCulture, "Failed to export file \"{0}\". Message: {1}", fileName, ex.Message));
            }
            finally
            {
                progressService.Close();
            }
        }

        /// <summary>
        /// Same flow as SerializeMethod, for an evaluation method.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "evaluationMethodId")]
        public static async void SerializeEvaluationMethod(EvaluationMethodBrowseData evaluationMethodBrowseData,
            IDialogService dialogService, IProgressService progressService, string databaseConnectionString)
        {
            var fileName = System.IO.Path.GetInvalidFileNameChars().Aggregate(evaluationMethodBrowseData.Name, (current, c) => current.Replace(c.ToString(CultureInfo.InvariantCulture), ""));
            var afterFileSave = dialogService.ShowSaveToFileDialog(
                ref fileName, 
                "Solrato Insight evaluation method export file (*.BIDevalmeth) |*.BIDevalmeth", 
                EvaluationMethodExtension, "Save evaluation method to file");
            if (afterFileSave != true)
            {
                return;
            }

            try
            {
                progressService.Show("Export file", "", false);
                progressService.UpdateIndeterminate();
                await Task.Run(() =>
                {
                    SaveEvaluationMethodToFile(databaseConnectionString, evaluationMethodBrowseData.Id, fileName, progressService);
                });
            }
            catch (Exception ex)
            {
                dialogService.ShowMessageBoxInfo(string.Format(CultureInfo.CurrentCulture, "Failed to export file \"{0}\". Message: {1}", fileName, ex.Message));
            }
            finally
            {
                progressService.Close();
            }
        }

        #endregion

        #region Import

        /// <summary>
        /// Lets the user pick one or more export or .blr files and imports them into the given
        /// folder on behalf of that folder's current user. Does nothing when the folder or its
        /// FolderItem is null, or when the dialog is not confirmed. Afterwards the folder is asked
        /// to reload with the returned id selected, even if the import throws.
        /// </summary>
        public static async void OpenExportFileAndImportData(FolderViewModel folder, IDialogService dialogService,
            IProgressService progressService, string databaseConnectionString)
        {
            // Filled by the open dialog through the ref argument.
            string[] fileNames = new string[0];
            if (folder?.FolderItem == null)
            {
                return;
            }

            // Filter entries come in description|pattern pairs; the first pair covers every
            // importable extension at once.
            var afterFileSave = dialogService.ShowOpenFromFileDialog(ref fileNames,
                "All importable files (*.blr, *.BIDrun, *.BIDmeth, *.BIDeval, *.B8Keval, *.BIDevalmeth, *.B8Kevalmeth, *.B8Kmeth, *.B8Krun)|*.blr;*.BIDrun;*.BIDmeth;*.BIDeval;*.B8Keval;*.BIDevalmeth;*.B8Kevalmeth;*.B8Kmeth;*.B8Krun|"
                + "B8K run file (*.BIDrun, *.B8Krun)|*.BIDrun;*.B8Krun|"
                + "Solrato Insight evaluation file (*.BIDeval, *.B8Keval)|*.BIDeval;*.B8Keval|"
                + "B8K method file (*.BIDmeth, *.B8Kmeth)|*.BIDmeth;*.B8Kmeth|"
                + "Solrato Insight evaluation method file (*.BIDevalmeth, *.B8Kevalmeth)|*.BIDevalmeth;*.B8Kevalmeth|"
                + "Solrato T200/S200 runs (*.blr)|*.blr", ".*BI*", "Import file(s)");
            if (afterFileSave != true)
            {
                return;
            }

            // Stays null unless DoImport returns; the finally block passes it to the reload in
            // either case.
            Guid? id = default;
            try
            {
                progressService.Show("Open file(s)", "", false);
                progressService.UpdateIndeterminate();

                Messages = new List<string>();

                // The lambda assigns the captured id, so after the await it holds what DoImport
                // returned.
                await Task.Run(() => id = DoImport(databaseConnectionString, fileNames, folder.FolderItem.FolderId, folder.FolderTreeService.SecurityHandler.User.UserId, progressService));

                // The count subtracts collected messages from the number of chosen files. For
                // example, 5 files with 2 messages give "Imported 3 out of 5 files.", and one file
                // with one message gives "Imported 0 file.".
                var result = fileNames.Length > 1
                    ? $"Imported {fileNames.Length - Messages.Count} out of {fileNames.Length} files."
                    : $"Imported {fileNames.Length - Messages.Count} file.";
                if (Messages.Count > 0)
                {
                    var message = Messages.Aggregate(string.Empty, (current, text) => current + text + Environment.NewLine);
                    message = message + Environment.NewLine + result;
                    dialogService.ShowMessageBoxInfo(message);
                }
                else
                {
                    dialogService.ShowMessageBoxInfo(result);
                }
            }
            finally
            {
                progressService.Close();
                // This also runs when DoImport rethrows on a missing stored procedure, so the
                // folder view refreshes after partial imports too.
                folder.RaiseReloadSelectedFolder(new SelectedItemEventArgs(id));
            }
        }
        #endregion

        #region Save serialized versions of the objects to files

        /// <summary>
        /// Loads the run with all related data through a new service and writes it to fileName
        /// exactly as given; the caller has already settled the final name. Bulk export passes no
        /// progress service, so the null-conditional calls leave the bulk progress text alone.
        /// </summary>
        private static void SaveRunToFile(string databaseConnectionString, Guid runId, string fileName, IProgressService progressService = null)
        {
            using (var importExportService = new ImportExportFasterService(databaseConnectionString, false))
            {
                progressService?.Show("Exporting run to file", Path.GetFileName(fileName));
                progressService?.UpdateIndeterminate();
                ImportExportFasterService.Save(importExportService.GetRunIncludingAllRelations(runId), fileName);
            }
        }

        /// <summary>
        /// Loads the evaluation and clears IsGxpMode on the loaded object that is written out. If
        /// it has no current EvaluationData, one is built from a stored version: the one whose
        /// number equals folderItemEvaluationVersion when given, otherwise the highest number. For
        /// example, versions 1, 3, 2 with no folder version give version 3, and a folder version of
        /// 2 gives version 2.
        /// </summary>
        private static void SaveEvaluationToFile(string databaseConnectionString, Guid evaluationId, int? folderItemEvaluationVersion, string fileName, IProgressService progressService = null)
        {
            using (var importExportService = new ImportExportFasterService(databaseConnectionString, false))
            {
                progressService?.Show("Exporting evaluation to file", Path.GetFileName(fileName));
                progressService?.UpdateIndeterminate();
                var evaluation = importExportService.GetEvaluationIncludingAllRelations(evaluationId);
                evaluation.IsGxpMode = false;

                // The following is for exports created before transition to version handling, when version only were available in folder.
                if (evaluation.EvaluationData == null)
                {
                    EvaluationDataVersion evaluationDataVersionLatest;
                    if (folderItemEvaluationVersion.HasValue)
                    {
                        // A given version number that matches no stored version leaves this null.
                        evaluationDataVersionLatest = evaluation.EvaluationDataVersions?.FirstOrDefault(v => v.VersionNumber == folderItemEvaluationVersion);
                    }
                    else
                    {
                        evaluationDataVersionLatest = evaluation.EvaluationDataVersions?.OrderByDescending(v => v.VersionNumber).Take(1).FirstOrDefault();
                    }

                    // Copies each field from the chosen version into a new EvaluationData attached
                    // to the evaluation, so the written file carries current data.
                    evaluation.EvaluationData = new EvaluationData
                    {
                        EvaluationId = (Guid)evaluationDataVersionLatest?.EvaluationId,
                        Description = evaluationDataVersionLatest.Description,
                        Definition = evaluationDataVersionLatest.Definition,
                        DefinitionVersion = evaluationDataVersionLatest.DefinitionVersion,
                        ModifiedDate = evaluationDataVersionLatest.ModifiedDate,
                        CreatedDate = evaluationDataVersionLatest.CreatedDate,
                        SolratoUserCreatedBy = evaluationDataVersionLatest.SolratoUserCreatedBy,
                        SolratoUserModifiedBy = evaluationDataVersionLatest.SolratoUserModifiedBy,
                        Version = evaluationDataVersionLatest.Version,
                        Evaluation = evaluationDataVersionLatest.Evaluation,
                        Features = evaluationDataVersionLatest.Features,
                    };
                }

                ImportExportFasterService.Save(evaluation, fileName);
            }
        }

        /// <summary>
        /// Same pattern as SaveRunToFile, loading a method template with all its relations.
        /// </summary>
        private static void SaveMethodToFile(string databaseConnectionString, Guid methodId, string fileName, IProgressService progressService = null)
        {
            using (var importExportService = new ImportExportFasterService(databaseConnectionString, false))
            {
                progressService?.Show("Exporting method to file", Path.GetFileName(fileName));
                progressService?.UpdateIndeterminate();
                ImportExportFasterService.Save(importExportService.GetMethodIncludingAllRelations(methodId), fileName);
            }
        }

        /// <summary>
        /// Same pattern as SaveRunToFile, loading an evaluation method with all its relations.
        /// </summary>
        private static void SaveEvaluationMethodToFile(string databaseConnectionString, Guid evaluationMethodId, string fileName, IProgressService progressService = null)
        {
            using (var importExportService = new ImportExportFasterService(databaseConnectionString, false))
            {
                progressService?.Show("Exporting evaluation method to file", Path.GetFileName(fileName));
                progressService?.UpdateIndeterminate();
                ImportExportFasterService.Save(importExportService.GetEvaluationMethodIncludingAllRelations(evaluationMethodId), fileName);
            }
        }

        #endregion


        #region Helpers

        /// <summary>
        /// Imports the files in order, with a new service for each file, and returns the id
        /// assigned by the last handler that ran, or null if none ran. Each failure except a
        /// missing stored procedure becomes one text in Messages and the loop moves on. A missing
        /// stored procedure is rethrown and ends the whole import.
        /// </summary>
        private static Guid? DoImport(string databaseConnectionString, string[] fileNames, Guid folderId, Guid currentUserId, IProgressService progressService)
        {
            Guid? id = null;


            // Post-increment numbers the files from 1: three files show "File 1 of 3", "File 2 of
            // 3" and "File 3 of 3".
            var counter = 1;
            var totalNumber = fileNames.Length;

            foreach (var pathAndFileName in fileNames)
            {
                // Passed by ref to each open call so a handler can report a problem without
                // throwing. Any non-empty text left at the end of the iteration is logged.
                var error = string.Empty;
                
                var message = string.Format(
                    CultureInfo.CurrentCulture,
                    "File {0} of {1}", counter++, totalNumber);


                var extension = Path.GetExtension(pathAndFileName);

                var fileName = Path.GetFileName(pathAndFileName);

                try
                {
                    using (var importExportService = new ImportExportFasterService(databaseConnectionString, false))
                    {
                        // Upper-casing makes matching case-insensitive, so "x.bidRun" matches
                        // ".BIDRUN". An extension outside these cases matches nothing, and the
                        // file is neither imported nor reported.
                        switch (extension?.ToUpperInvariant())
                        {
                            case ".BIDRUN":
                            case ".B8KRUN":
                            {
                                progressService.Show(message, "Importing run..." + Environment.NewLine + fileName, false);
                                progressService.UpdateIndeterminate();
                                id = importExportService.OpenRunFile(pathAndFileName, folderId, ref error)?.RunId;
                                break;
                            }
                            case ".BIDEVAL":
                            case ".B8KEVAL":
                            {
                                progressService.Show(message, "Importing evaluation..." + Environment.NewLine + fileName, false);
                                progressService.UpdateIndeterminate();
                                id = importExportService.OpenEvaluationFile(pathAndFileName, folderId, ref error)?.EvaluationId;
                                break;
                            }
                            case ".BIDMETH":
                            case ".B8KMETH":
                            {
                                progressService.Show(message, "Importing method..." + Environment.NewLine + fileName, false);
                                progressService.UpdateIndeterminate();
                                id = importExportService.OpenMethodFile(pathAndFileName, folderId, ref error)?.MethodTemplateId;
                                break;
                            }
                            case ".BIDEVALMETH":
                            case ".B8KEVALMETH":
                            {
                                progressService.Show(message, "Importing evaluation method..." + Environment.NewLine + fileName, false);
                                progressService.UpdateIndeterminate();
                                id = importExportService.OpenEvaluationMethodFile(pathAndFileName, folderId, ref error)?.EvaluationTemplateId;
                                break;
                            }
                            // The inner catches take every exception from parsing and importing a
                            // .blr file, including SQL and stored-procedure errors, so none of
                            // them reach the outer catches. This is also the only handler given
                            // the current user id.
                            case ".BLR":
                            {
                                progressService.Show(message, "Importing BLR file..." + fileName, false);
                                progressService.UpdateIndeterminate();

                                try
                                {
                                    var run = BlrFileImport.Import(pathAndFileName);
                                    id = importExportService.ImportBlrRun(run, folderId, currentUserId, ref error)?.RunId;
                                }
                                catch (BlrFileImportException ex)
                                {
                                    // The specific parse error is turned into display text through
                                    // the error-text lookup.
                                    error = string.Format(CultureInfo.CurrentCulture, "{0}: {1}{2}", fileName,
                                        BlrFileImportErrorTexts.GetText(ex.BlrFileImportError), Environment.NewLine);
                                }
                                catch (Exception ex)
                                {
                                    // The inner exception's message goes on its own line when
                                    // present; otherwise that line is empty.
                                    error = string.Format(CultureInfo.CurrentCulture, "{0}: {1}{2}", fileName,
                                        ex.Message + Environment.NewLine + ex.InnerException?.Message, Environment.NewLine);
                                }

                                break;
                            }
                        }
                    }
                }
                catch (DatabaseStoredProcedureMissingException)
                {
                    error = "Stored procedure could not be found during import. Please contact your database administrator.";
                    // Rethrown, so the loop stops and the exception reaches the caller's await.
                    throw;
                }
                catch (DatabaseStoredProcedureFailedException ex)
                {
                    // The failure reason from the stored procedure is shown in the text.
                    error = "Import failed: '" + ex.Reason + "'. Please contact your database administrator.";
                }
                catch (SqlException ex)
                {
                    // SQL errors whose inner message mentions "time" are reported as a timeout.
                    // Other SQL errors are reported with their own message.
                    if (ex.InnerException?.Message.ToLower().Contains("time") == true)
                    {
                        // Wrapped only to use that exception type's message for the timeout text.
                        var timeoutException = new DatabaseImportTimeoutException(ex);
                        error = string.Format(CultureInfo.CurrentCulture, "{0}: {1}{2}", fileName, timeoutException.Message, Environment.NewLine);
                    }
                    else
                    {
                        error = string.Format(CultureInfo.CurrentCulture, "{0}: {1}{2}", fileName, ex.Message, Environment.NewLine);
                    }
                }
                catch (CryptographicException ex)
                {
                    // Wrapped only to use that exception type's message for the file-opening error
                    // text.
                    var openFileCryptographicException = new OpenFileCryptographicException(ex);
                    error = string.Format(CultureInfo.CurrentCulture, "{0}: {1}{2}", fileName, openFileCryptographicException.Message,
                        Environment.NewLine);
                }
                catch (InvalidCastException)
                {
                    // A cast failure on load is read as a file in an older format.
                    error = string.Format(CultureInfo.CurrentCulture, "{0}: Old file format not allowed for import due to namespace change. The object needs to be exported again using the latest software version.{1}", fileName, Environment.NewLine);
                }
                catch (ArgumentException)
                {
                    // An argument error on load is read as a corrupt or changed file.
                    error = string.Format(CultureInfo.CurrentCulture, "{0}: The file is corrupt and cannot be imported. Could be an old file format or that the file have been changed. Try to export the file again using the latest software version.{1}", fileName, Environment.NewLine);
                }
                catch (OpenFileVersionMismatchException ex)
                {
                    error = string.Format(CultureInfo.CurrentCulture, "{0}: {1}{2}", fileName, ex.Message, Environment.NewLine);
                }
                catch (DatabaseUpdateFailedNotUniqueNameException ex)
                {
                    // Names the kind of item and its conflicting name, and asks for another import
                    // location.
                    error = string.Format(CultureInfo.CurrentCulture, "{0}: A {1} with the name \"{2}\" already exists.{3}Please choose another import location.{4}", 
                        fileName, 
                        ex.ItemFailed, 
                        ex.ItemName(), 
                        Environment.NewLine, 
                        Environment.NewLine);
                }
                catch (DatabaseUpdateFailedInsufficientRightsException ex)
                {
                    error = fileName + ": " + ex.Reason;
                }

                if (!string.IsNullOrEmpty(error))
                {
                    Messages.Add(error);
                }
            }

            return id;
        }

        /// <summary>
        /// Returns a path that does not exist yet: the path plus the suffix if free, otherwise
        /// numbered copies starting at 2. For example, when Out\Run1.BIDrun and Out\Run1 (2).BIDrun
        /// exist, Out\Run1 gives Out\Run1 (3).BIDrun.
        /// </summary>
        private static string HandleFileExists(string pathAndFileName, string suffix)
        {
            // Each recursive call gets the same path and only a larger count, so the name stays
            // the base name with only the suffix removed and never stacks numbers such as "(2)
            // (3)".
            string FileNameCopy(string newPathAndFileName, int count)
            {
                var directory = Path.GetDirectoryName(newPathAndFileName);
                // GetDirectoryName returns null for a root path, and the empty string lets Combine
                // still build a relative name.
                if (directory == null)
                {
                    directory = string.Empty;
                }

                var f = Path.GetFileNameWithoutExtension(newPathAndFileName);
                var newName = Path.Combine(directory, f + " (" + count + ")" + suffix);
                if (!File.Exists(newName))
                {
                    return newName;
                }

                return FileNameCopy(newPathAndFileName, ++count);
            }

            var path = pathAndFileName + suffix;
            if (File.Exists(path))
            {
                return FileNameCopy(path, 2);
            }

            return path;
        }

        #endregion
    }
}
