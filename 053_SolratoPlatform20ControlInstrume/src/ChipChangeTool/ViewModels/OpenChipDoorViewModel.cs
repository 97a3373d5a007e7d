/*
 * Exposes a command that requests the instrument's chip hatch to open, and shows an error dialog
 * when the result is not Success. Whether the command can run follows the settable OpenDoorEnabled
 * flag, which starts as true.
 */
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Common.DialogService;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.ChipChangeTool.ViewModels
{
    public class OpenChipDoorViewModel
    {
        private readonly IControlSoftware _controlSoftware;
        private readonly IDialogService _dialogService;

        public bool OpenDoorEnabled { get; set; }

        public DelegateCommand OpenChipDoorCommand { get; }

        public OpenChipDoorViewModel(IControlSoftware controlSoftware, IDialogService dialogService)
        {
            OpenDoorEnabled = true;
            _controlSoftware = controlSoftware;
            _dialogService = dialogService;
            OpenChipDoorCommand = new DelegateCommand(OpenDoor, CanOpenDoor);
        }

        private void OpenDoor()
        {
            // Reading Result blocks the calling thread until the hatch request finishes. Any
            // result other than Success, not only a failure value, triggers the error message.
            var result = _controlSoftware.OpenChipHatch().Result;
            if (result != Interfaces.InstrumentActivityQueue.InstrumentActivityRequestResult.ResultType.Success)
            {
                _dialogService.ShowMessageBoxError("Failed to open the chip door.");
            }
        }

        public bool CanOpenDoor()
        {
            return OpenDoorEnabled;
        }
    }
}
