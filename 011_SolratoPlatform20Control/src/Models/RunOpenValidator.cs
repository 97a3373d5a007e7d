/*
 * Decides whether the current session user may open a run under GxP rules. A run counts as
 * regulated when it has a published procedure id. An unregulated run, a user with the GxP role or
 * active service mode each let the run open; otherwise an info message is shown and false is
 * returned.
 */
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.Models
{
    internal class RunOpenValidator : IRunValidator
    {
        private readonly SessionUser _user;
        private readonly IDialogService _dialogService;
        private readonly IServiceModeWatcher _serviceModeWatcher;

        public RunOpenValidator(SessionUser user, IDialogService dialogService, IServiceModeWatcher serviceModeWatcher)
        {
            _user = user;
            _dialogService = dialogService;
            _serviceModeWatcher = serviceModeWatcher;
        }

        /// <summary>
        /// validate GxP rules
        /// </summary>

        public bool Validate(Run run)
        {
            var publishProcedureRun = IsRegulatedRun(run);

            var hasGxpRole = _user.HasGxPRole;

            if (!publishProcedureRun || hasGxpRole)
            {
                return true;
            }

            // Service mode is checked only after the role check, so a user without the role can
            // open a regulated run while the watcher reports service mode.
            if (_serviceModeWatcher.IsServiceMode)
            {
                return true;
            }

            _dialogService.ShowMessageBoxInfo("A GxP license is required to open regulated runs.");
            return false;
        }

        private static bool IsRegulatedRun(Run run)
        {
            return run.PublishedProcedureId != null;
        }
    }
}
