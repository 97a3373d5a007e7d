/*
 * Looks up an evaluation by id and wraps it in a FolderItemViewModel for a single-item info panel,
 * with its folder path taken from the flattened folder tree. When no evaluation is found, it
 * returns null and also sets the out value to null.
 */
using System;
using System.Linq;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
using Solrato.Platform20.Common.AssayManagement.ViewModels;
using Solrato.Platform20.Common.SecurityManagement;

namespace Solrato.Platform20.Evaluation.MainPresentation.ViewModels
{
    internal class OpenEvaluationSpecificEvaluationLoader
    {
        internal static FolderItemViewModel LoadEvaluationInFolderItemViewModel(SessionUser user, Guid evaluationId, AssayManager assayManager, FolderTreeViewModel folderTreeViewModel, out EvaluationBrowseData evaluationBrowseData)
        {
            var evaluation = assayManager.EvaluationReader.GetEvaluation(evaluationId);

            evaluationBrowseData = evaluation;
            if (evaluation == null)
            {
                return null;
            }
            // The path is null when the evaluation's folder is not in the flattened tree.
            var folderPath =
                folderTreeViewModel.GetFoldersFlattened.FirstOrDefault(f => f.FolderItem.FolderId == evaluation.FolderId)?
                    .GetFolderPath;

            bool canEditDescription = user.HasRole("SolratoGxPadministrator") && (!(user.HasRole("SolratoGxPuser") || user.HasRole("SolratoGxPdeveloper")));
            // Example: a user holding the administrator and user roles gets canEditDescription
            // false, so isReadOnly is true and the fixed message below is shown.
            bool isReadOnly = !canEditDescription;
            string readOnlyMessage = "Not editable after automatic navigation operation. Please navigate to this item manually to edit the description.";

            return FolderItemViewModel.CreateFolderItemViewModelForSingleItemInfoPanelAndDynamicDescriptionEditAndVersionComment(evaluation, folderPath, isReadOnly, evaluation.IsGxPEvaluation, readOnlyMessage, null);
        }
    }
}
