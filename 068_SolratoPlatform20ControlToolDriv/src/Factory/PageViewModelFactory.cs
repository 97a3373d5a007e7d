using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Control.Interfaces;

namespace Solrato.Platform20.Control.ToolDriverPresentation.Factory
{
    /// <summary>
    /// Holds the rack layout, instrument control, dialog and logging services shared by the page
    /// view models it builds.
    /// </summary>
    public class PageViewModelFactory
    {
        private readonly RackDefinitions _rackDefinitions;
        private readonly IControlSoftware _controlSoftware;
        private readonly IDialogService _dialogService;
        private readonly ILogHandler _logHandler;

        /// <summary>
        /// Arguments are stored as given with no null checks, so a null service surfaces only when
        /// a page first uses it.
        /// </summary>
        public PageViewModelFactory(RackDefinitions rackDefinitions, IControlSoftware controlSoftware, IDialogService dialogService, ILogHandler logHandler)
        {
            _rackDefinitions = rackDefinitions;
            _controlSoftware = controlSoftware;
            _dialogService = dialogService;
            _logHandler = logHandler;
        }
    }
}
