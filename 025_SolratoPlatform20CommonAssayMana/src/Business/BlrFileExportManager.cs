/*
 * Exports a stored run to a blr file at a path the user picks. The public method asks for a target
 * path and shows an indeterminate progress display. On a worker thread it loads the whole run
 * through the ControlService and passes it to BlrFileExport. The using block encloses the await,
 * so the ControlService stays open until the worker finishes. Once the dialog is confirmed, the
 * progress display is closed whether the export succeeds or fails.
 */
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Export;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.DAL.Data.Service;
using System;
using System.Threading.Tasks;

namespace Solrato.Platform20.Common.AssayManagement.Business
{
    public static class BlrFileExportManager
    {
        /// <summary>
        /// Fire-and-forget async void: the caller cannot await completion, so a failed export is
        /// reported here in a message box.
        /// </summary>
        public static async void ExportRunToBlrFile(IDialogService dialogService, IProgressService progressService, Guid runId, string name, bool includeInjectionDataToKeywords, bool useT200ExportValues, string databaseConnectionString)
        {
            using (var controlService = new ControlService(databaseConnectionString))
            {
                // Colons are not allowed in Windows file names, so a run named "Run 12:30" is
                // offered as "Run 12_30".
                var fileName = name.Replace(":", "_");
                // The dialog may replace fileName through the ref argument; only a true result
                // continues, so false and null both cancel silently.
                if (dialogService.ShowSaveToFileDialog(ref fileName, "Blr file (*.blr) |*.blr", ".blr",
                        "Save run to blr file") == true)
                {
                    try
                    {
                        progressService.Show("Export blr file", "", false);
                        progressService.UpdateIndeterminate();
                        // Exceptions from the worker resurface at this await and reach the catch
                        // below. That includes the ArgumentException thrown for a missing run.
                        await Task.Run(() =>
                        {
                            GetRundataAndCreateBlrFile(runId, includeInjectionDataToKeywords, useT200ExportValues, controlService, fileName, progressService);
                        });
                    }
                    catch (Exception ex)
                    {
                        dialogService.ShowMessageBoxInfo("Failed to export file \"" + fileName + "\". Message: " + ex.Message);
                    }
                    finally
                    {
                        progressService.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Runs on the worker thread and relabels the progress display for each of its two phases:
        /// loading, then writing.
        /// </summary>
        private static void GetRundataAndCreateBlrFile(Guid runId, bool includeInjectionDataToKeywords, bool useT200ExportFlag, ControlService controlService, string fileName,
            IProgressService progressService)
        {
            progressService.Show("Export blr file", "Loading data from database", false);
            progressService.UpdateIndeterminate();
            var rundata = controlService.GetWholeRunTableByTable(runId);
            // A missing run becomes an exception, so the caller shows it as a failed export
            // instead of writing an empty file.
            if (rundata == null)
            {
                throw new ArgumentException("Failed to get run from DB");
            }
            progressService.Show("Export blr file", "Creating file", false);
            progressService.UpdateIndeterminate();
            BlrFileExport.CreateBlrFile(rundata, fileName, includeInjectionDataToKeywords, useT200ExportFlag);
        }
    }
}
