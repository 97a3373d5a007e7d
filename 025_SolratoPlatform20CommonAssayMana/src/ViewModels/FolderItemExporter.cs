/*
 * Exports a single folder item to a file, choosing the serializer from the runtime type of the
 * item's browse data. There are also separate entry points for a control method template and for a
 * run in BLR format. Each export path passes the dialog and progress services and the session
 * database connection string to an export manager. Regulated (GxP) runs and evaluations first need
 * the user's confirmation in a message box, and declining returns before the serializer is called.
 */
using System;
using System.Windows;

using Solrato.Platform20.Common.AssayManagement.Business;
using Solrato.Platform20.Common.AssayManagement.Models;
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Common.SecurityManagement;

namespace Solrato.Platform20.Common.AssayManagement.ViewModels
{
    public class FolderItemExporter
    {
        private readonly SolratoSessionInfo _securityHandler;
        public FolderItemExporter(IDialogService dialogService,
            IProgressService progressService,
            SolratoSessionInfo securityHandler)
        {
            _securityHandler = securityHandler;
            DialogService = dialogService;
            ProgressService = progressService;
        }
        private IDialogService DialogService { get; }
        private IProgressService ProgressService { get; }
        public void ExportToFile(FolderItemViewModel folderItem)
        {
            if (folderItem == null)
            {
                throw new ArgumentNullException(nameof(folderItem));
            }

            // Types are tested in the order run, evaluation, run method, evaluation method; browse
            // data of any other type, or null, falls through every branch and the call does
            // nothing.
            if (folderItem.BrowseDataItem is RunBrowseData run)
            {
                // The && short-circuits, so the confirmation dialog appears only for GxP runs, and
                // non-regulated runs go straight to serialization.
                if (run.IsGxPRun && !ShowRegulatedDataExportInformationDialog())
                {
                    return;
                }
                SerializeFileExportHandler.SerializeRun(run, DialogService, ProgressService, _securityHandler.Database.ConnectionString);
            }
            else if (folderItem.BrowseDataItem is EvaluationBrowseData evaluation)
            {
                if (evaluation.IsGxPEvaluation && !ShowRegulatedDataExportInformationDialog())
                {
                    return;
                }
                SerializeFileExportHandler.SerializeEvaluation(evaluation, DialogService, ProgressService, _securityHandler.Database.ConnectionString);
            }
            else if (folderItem.BrowseDataItem is RunMethodBrowseData method)
            {
                // No regulated flag is checked for run methods or evaluation methods, so they are
                // serialized without a prompt.
                SerializeFileExportHandler.SerializeMethod(method, DialogService, ProgressService, _securityHandler.Database.ConnectionString);
            }
            else if (folderItem.BrowseDataItem is EvaluationMethodBrowseData evaluationMethod)
            {
                SerializeFileExportHandler.SerializeEvaluationMethod(evaluationMethod, DialogService, ProgressService, _securityHandler.Database.ConnectionString);
            }
        }

        private bool ShowRegulatedDataExportInformationDialog()
        {
            // Returns true only when the user picks the button mapped to DialogResponse.Ok; Cancel
            // or any other response gives false.
            return DialogService.ShowMessageBox(
                       "Regulated runs and evaluations will be exported without GxP related functions as procedure references and audit trail. " +
                       "\n" + "Do you want to export?", new[]
                       {
                           new DialogCommandButtonViewModel("_Export", DialogResponse.Ok, false, true),
                           new DialogCommandButtonViewModel("_Cancel", DialogResponse.Cancel, true, false)
                       }, DialogImage.Question) == DialogResponse.Ok;
        }
        public void ExportControlMethodDefinition(FolderItemViewModel folderItem)
        {

            // Passes the item straight to the template export manager with the services and
            // connection string; no type or null check is done here.
            MethodTemplateExportManager.ExportControlMethodTemplateDefinition(folderItem, DialogService, ProgressService, _securityHandler.Database.ConnectionString);
        }

        public void ExportToBlrFile(FolderItemViewModel folderItem)
        {
            if (folderItem == null)
            {
                throw new ArgumentNullException(nameof(folderItem));
            }

            // Checked after the null test: a non-run item raises ArgumentException before any
            // dialog or progress is shown.
            if (!folderItem.IsRunDataItem)
            {
                throw new ArgumentException("Only runs can be exported to BLR files.");
            }

            // Only the item's Id and Name go to the BLR export, not its browse data; the two true
            // flags are passed through unchanged.
            BlrFileExportManager.ExportRunToBlrFile(this.DialogService, this.ProgressService, folderItem.Id, folderItem.Name, true, true, _securityHandler.Database.ConnectionString);
        }
    }
}
