/*
 * Fetches one run by id and wraps it in a folder item view model for the multi-item info panel.
 * Its folder path comes from the run-selection view model's folder tree, and the method also
 * decides whether the run's description may be edited.
 */
using System;
using System.Linq;
using Solrato.Platform20.Common.AssayManagement.Business;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.AssayManagement.ViewModels;
using Solrato.Platform20.Common.SecurityManagement;

namespace Solrato.Platform20.Evaluation.Workflow.ViewModels
{
    internal class NewEvaluationSpecificRunLoader
    {
        internal static FolderItemViewModel LoadRunInFolderItemViewModel(Guid runId, AssayManager assayManager, SelectRunsViewModel selectRunsViewModel, out Common.AssayManagement.Models.BrowseData.RunBrowseData runBrowseData)
        {
            var run = assayManager.RunReader.GetRun(runId);
            // This is assigned before the null check, so when no run matches the id the out value
            // is null as well.
            runBrowseData = run;
            if (run == null)
            {
                return null;
            }

            // The path stays null when the run's folder is not among the tree's flattened folders.
            var folderPath = selectRunsViewModel.FolderTreeViewModel.GetFoldersFlattened.FirstOrDefault(f => f.FolderItem.FolderId == run.FolderId)?.GetFolderPath;

            // Counts as GxP only for an administrator who holds neither the GxP user role nor the
            // developer role.
            var isGxP = SecurityHandler.IsUserInRole("SolratoGxPadministrator") && !SecurityHandler.IsUserInRole("SolratoGxPuser") && !SecurityHandler.IsUserInRole("SolratoGxPdeveloper");
            var allowTextEdit = run.IsDone && !isGxP;
            // The ongoing-run text wins whenever the run is not done; otherwise the GxP text is
            // passed, even when editing is allowed.
            var notAllowTextEditTooltip = !run.IsDone ? "Description cannot be changed during ongoing run" : "Description cannot be changed by a GxP Administrator";

            return FolderItemViewModel.CreateFolderItemViewModelForMultiItemInfoPanelWithPinsAndDynamicDescriptionEdit(
                    run,
                    folderPath,
                    new InfoPanelItemSettings(false, false),
                    null,
                    null,
                    allowTextEdit,
                    notAllowTextEditTooltip,
                    null
                );
        }
    }
}
