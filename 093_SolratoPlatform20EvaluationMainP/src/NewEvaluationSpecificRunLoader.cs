using System;
using System.Linq;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
using Solrato.Platform20.Common.AssayManagement.ViewModels;
using Solrato.Platform20.Common.SecurityManagement;

namespace Solrato.Platform20.Evaluation.MainPresentation.ViewModels
{
    internal class NewEvaluationSpecificRunLoader
    {
        /// <summary>
        /// Returns null when no run has the id, and runBrowseData is then null too; callers treat
        /// null as a deleted run.
        /// </summary>
        internal static FolderItemViewModel LoadRunInFolderItemViewModel(SessionUser user, Guid runId, AssayManager assayManager, SelectRunsViewModel selectRunsViewModel, out RunBrowseData runBrowseData)
        {
            RunBrowseData specificRun = assayManager.RunReader.GetRun(runId);

            runBrowseData = specificRun;
            if (specificRun == null)
            {
                return null;
            }

            // Null when the run's folder is not in the flattened tree.
            string folderPath =
                selectRunsViewModel.FolderTreeViewModel.GetFoldersFlattened.FirstOrDefault(f => f.FolderItem.FolderId == specificRun.FolderId)
                    ?.GetFolderPath;

            // Despite its name, true for a GxP administrator who holds neither the user nor the
            // developer role; such a user may not edit the description.
            bool canEditDescription = user.HasRole("SolratoGxPadministrator") && (!(user.HasRole("SolratoGxPuser") || user.HasRole("SolratoGxPdeveloper")));
            // Despite its name, this is passed as descriptionCanBeEdited: only a finished run may be
            // edited, and not by such an administrator.
            bool isReadOnly = specificRun.IsDone && !canEditDescription;
            // The message follows run state alone, so it is only meaningful when editing is
            // locked.
            string readOnlyMessage = !specificRun.IsDone
                ? "Description cannot be changed during ongoing run"
                : "Description cannot be changed by a GxP Administrator";

            return FolderItemViewModel.CreateFolderItemViewModelForMultiItemInfoPanelWithPinsAndDynamicDescriptionEdit(specificRun, folderPath, new InfoPanelItemSettings(false, false), null, null, isReadOnly, readOnlyMessage, null);
        }
    }
}
