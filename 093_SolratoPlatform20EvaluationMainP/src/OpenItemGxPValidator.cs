/*
 * Decides whether the session user may open a set of runs or an evaluation, and shows an
 * information message box when the answer is no. Outside GxP mode, any regulated item is refused.
 * In GxP mode, only a user whose sole GxP role is the user role is limited to regulated items.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.SecurityManagement;

namespace Solrato.Platform20.Evaluation.MainPresentation.ViewModels
{
    public class OpenItemGxPValidator
    {
        private readonly SessionUser _user;
        private readonly IDialogService _dialogService;
        private readonly bool _isGxPMode;

        public OpenItemGxPValidator(SessionUser user, IDialogService dialogService, bool isGxPMode)
        {
            _user = user;
            _dialogService = dialogService;
            _isGxPMode = isGxPMode;
        }

        public bool ValidateOpenRunPermissions(List<RunBrowseData> runs)
        {
            if (!_isGxPMode)
            {
                // An empty list passes here, because Any returns false.
                if (runs.Any(r => r.IsGxPRun))
                {
                    _dialogService.ShowMessageBoxInfo("A GxP license is required to open regulated runs.");
                    return false;
                }
            }
            else
            {
                // In GxP mode, a user holding only the GxP user role may open a batch only if
                // every run is regulated (this version has no tool or template run types). A single other run rejects
                // them all. An empty list passes.
                if (IsBelvitraUserAndNotDeveloperNorAdministrator &&
                    !runs.All(r => r.IsGxPRun))
                {
                    _dialogService.ShowMessageBoxInfo("A user with a GxP user role may only open regulated or tool runs.");
                    return false;
                }
            }
            return true;
        }

        public bool ValidateOpenEvaluationPermissions(EvaluationBrowseData evaluation)
        {
            if (!_isGxPMode)
            {
                if (evaluation.IsGxPEvaluation)
                {
                    _dialogService.ShowMessageBoxInfo("A GxP license is required to open regulated evaluations.");
                    return false;
                }
            }
            else
            {
                // The same role rule as for runs, applied to one evaluation. Developers and
                // administrators are not limited.
                if (IsBelvitraUserAndNotDeveloperNorAdministrator && !evaluation.IsGxPEvaluation)
                {
                    _dialogService.ShowMessageBoxInfo("A user with a GxP user role may only open regulated evaluations.");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// True only when the user has the GxP user role and has neither the GxP developer role nor
        /// the GxP administrator role.
        /// </summary>
        private bool IsBelvitraUserAndNotDeveloperNorAdministrator => !_user.HasRole("SolratoGxPdeveloper") && !_user.HasRole("SolratoGxPadministrator") && _user.HasRole("SolratoGxPuser");
    }
}
