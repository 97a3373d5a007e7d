using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.SecurityManagement;

namespace Solrato.Platform20.Evaluation.Workflow.ViewModels
{
    /// <summary>
    /// Validates permissions for opening runs and evaluations in "Open evaluation" based on GxP mode and user roles.
    /// </summary>
    public class OpenItemGxPValidator
    {
        private readonly IDialogService _dialogService;
        private readonly bool _isGxPMode;

        public OpenItemGxPValidator(IDialogService dialogService, bool isGxPMode)
        {
            _dialogService = dialogService;
            _isGxPMode = isGxPMode;
        }

        /// <summary>
        /// Checks that the runs may be opened in the current GxP mode with the current user roles.
        /// </summary>
        /// <param name="runs">The list of runs to validate for opening.</param>
        /// <returns>True if the runs may be opened, false otherwise.</returns>
        public bool ValidateOpenRunPermissions(List<RunBrowseData> runs)
        {
            // Without GxP mode, a single regulated run in the list blocks the whole list.
            if (_isGxPMode == false)
            {
                if (runs.Any(r => r.IsGxPRun))
                {
                    _dialogService.ShowMessageBoxInfo("A GxP license is required to open regulated runs.");
                    return false;
                }
            }
            else if (IsBelvitraUserAndNotDeveloperNorAdministrator)
            {
                // One unregulated run is enough to refuse the whole list. An empty list always
                // passes.
                if (runs.Any(r => r.IsGxPRun == false))
                {
                    _dialogService.ShowMessageBoxInfo("A user with a GxP user role may only open regulated runs.");
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Checks that the evaluation may be opened in the current GxP mode with the current user roles.
        /// </summary>
        /// <param name="evaluation">The evaluation to validate for opening.</param>
        /// <returns>True if the evaluation may be opened, false otherwise.</returns>
        public bool ValidateOpenEvaluationPermissions(EvaluationBrowseData evaluation)
        {
            if (_isGxPMode == false)
            {
                if (evaluation.IsGxPEvaluation)
                {
                    _dialogService.ShowMessageBoxInfo("A GxP license is required to open regulated evaluations.");
                    return false;
                }
            }
            else if (IsBelvitraUserAndNotDeveloperNorAdministrator && evaluation.IsGxPEvaluation == false)
            {
                _dialogService.ShowMessageBoxInfo("A user with a GxP user role may only open regulated evaluations.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// True only for the GxP user role without the developer or administrator role, so either
        /// of those roles lifts the restriction. This is checked afresh on every call.
        /// </summary>
        private static bool IsBelvitraUserAndNotDeveloperNorAdministrator =>
            !SecurityHandler.IsUserInRole("SolratoGxPdeveloper") &&
            !SecurityHandler.IsUserInRole("SolratoGxPadministrator") &&
            SecurityHandler.IsUserInRole("SolratoGxPuser");
    }
}
