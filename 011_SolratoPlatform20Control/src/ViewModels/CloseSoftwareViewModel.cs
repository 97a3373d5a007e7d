/*
 * Dialog view model offering three ways out: start or restart standby and then close the software,
 * close without standby, or cancel. The constructor takes the standby state and remaining standby
 * time and works out the rounded hours to display and whether a restart should be offered. It then
 * rebuilds the button list, adding the standby button only when standby is not running or a
 * restart is offered. Each command stores its choice in DialogResultResponse before calling
 * OnRequestClosed.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Control.ApplicationManagement.Enums;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.Defines;
using Solrato.Platform20.Common.Services;
using System.Windows.Threading;

namespace Solrato.Platform20.Control.ViewModels
{
    public class CloseSoftwareViewModel : DialogViewModelBase
    {
        private DialogCommandButtonViewModel StandbyAndCloseButton { get; set; }
        private DialogCommandButtonViewModel CloseButton { get; set; }
        private DialogCommandButtonViewModel CancelButton { get; set; }

        public static string NonPendingInstrumentRunExistMessage
        {
            get { return "The activity queue will be cleared when the software is closed." + Environment.NewLine + "Do you want to close the software anyway?"; }
        }

        public static string AskToShutdownMessage
        {
            get { return "If you intend to shutdown the system for a longer period, select ‘Cancel’ then run the ‘Shutdown’ tool."; }
        }

        private readonly List<SoftwareCanCloseResponse> _closeResponses;
        private readonly StandbyState _standbyState;

        private readonly IStandbyStarter _standbyStarter;

        private readonly IDialogService _dialogService;
        

        public DelegateCommand StandbyAndCloseCommand { get; private set; }
        public DelegateCommand CloseCommand { get; private set; }
        public DelegateCommand CancelCommand { get; private set; }

        /// <summary>
        /// Threshold in whole hours. Standby that is running or starting with fewer hours left than
        /// this triggers the restart offer.
        /// </summary>
        private const int StandbyRemainingTimeLimit = 24;

        public CloseSoftwareViewModel(IStandbyStarter standbyStarter, StandbyState standbyState, IDialogService dialogService, TimeSpan standbyRemainingTime, List<SoftwareCanCloseResponse> closeResponses)
            : base("Close software")
        {
            _standbyStarter = standbyStarter;
            _dialogService = dialogService;
            _standbyState = standbyState;
            // Math.Round with no rounding mode rounds halves to even, so 23.5 hours becomes 24 and
            // 22.5 becomes 22.
            RemainingStandbyHours = (int)Math.Round(standbyRemainingTime.TotalHours, 0);
            // _standbyState must already be assigned above, because StandbyIsNotRunning reads it.
            // This check floors the hours while the display rounds them, so 23.6 hours shows as
            // about 24 hours yet still counts as under the limit and asks for a restart.
            AskToRestartStandby = !StandbyIsNotRunning && (Math.Floor(standbyRemainingTime.TotalHours) < StandbyRemainingTimeLimit);
            _closeResponses = closeResponses;

            StandbyAndCloseCommand = new DelegateCommand(StandbyAndCloseDialog, ButtonIsEnabled);
            CloseCommand = new DelegateCommand(CloseDialog, ButtonIsEnabled);
            CancelCommand = new DelegateCommand(CancelDialog, ButtonIsEnabled);

            // Empties the inherited button list so only this dialog's buttons appear.
            CommandButtonViewModels.Clear();
            // This value equals ShowStandbyWarning. The standby button is therefore the default
            // whenever it is shown, and Close is the default otherwise.
            var standbyButtonIsDefault = StandbyIsNotRunning || AskToRestartStandby;
            StandbyAndCloseButton = new DialogCommandButtonViewModel(StandbyButtonName, StandbyAndCloseCommand, false, standbyButtonIsDefault);
            CloseButton = new DialogCommandButtonViewModel("C_lose software", CloseCommand, false, !standbyButtonIsDefault);
            CancelButton = new DialogCommandButtonViewModel("_Cancel", CancelCommand, true, false);

            if (ShowStandbyWarning)
            {
                CommandButtonViewModels.Add(StandbyAndCloseButton);
            }
            CommandButtonViewModels.Add(CloseButton);
            CommandButtonViewModels.Add(CancelButton);
        }

        public CloseSoftwareViewModelResultType DialogResultResponse { get; private set; }

        private static object ExitFrame(object f) { ((DispatcherFrame)f).Continue = false; return null; }
        /// <summary>
        /// Pushes a nested dispatcher frame and queues ExitFrame at Background priority. Queued
        /// dispatcher work of higher priority runs first, and then the frame ends and control
        /// returns to the caller.
        /// </summary>
        private static void DoEvents()
        {
            var nestedFrame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background,
                new DispatcherOperationCallback(ExitFrame), nestedFrame);
            Dispatcher.PushFrame(nestedFrame);
        }
        private void StandbyAndCloseDialog()
        {
            BusyMouseCursor.Show();

            // If standby fails to start, the user is warned and the dialog stays open with no
            // result recorded.
            var activity = _standbyStarter.StartStandby();
            if (activity.State == InstrumentActivityState.Failed)
            {
                _dialogService.ShowMessageBox(this, "Standby failed to start. This may occur if standby is already about to start or stop." + Environment.NewLine + "Please try to start standby again.", DialogButton.OK, DialogImage.Warning);
                return;
            }

            // Polls for up to 15 seconds, about every 50 ms, pumping the dispatcher between
            // checks. If the activity has not reached Running by then, the dialog still closes
            // with StandbyAndClose.
            var stoptime = DateTime.Now.AddSeconds(15);
            while (activity.State != InstrumentActivityState.Running && DateTime.Now < stoptime)
            {
                DoEvents();
                Thread.Sleep(50);
            }
            DialogResultResponse = CloseSoftwareViewModelResultType.StandbyAndClose;
            OnRequestClosed();
        }

        private void CloseDialog()
        {
            DialogResultResponse = CloseSoftwareViewModelResultType.Close;
            OnRequestClosed();
        }

        private void CancelDialog()
        {
            DialogResultResponse = CloseSoftwareViewModelResultType.Cancel;
            OnRequestClosed();
        }

        private bool ButtonIsEnabled()
        {
            return  true;
        }

        private string StandbyButtonName
        {
            get { return StandbyIsNotRunning ? "_Start standby and close" : "_Restart standby and close"; }
        }

        public int RemainingStandbyHours { get; private set; }

        public bool NonPendingInstrumentRunExist
        {
            get
            {
                // True when the close responses include a non-pending instrument run. An empty
                // list gives false.
                return _closeResponses.Count > 0 && _closeResponses.Contains(SoftwareCanCloseResponse.NonPendingInstrumentRunExist);
            }
        }

        public bool ShowStandbyWarning { get { return StandbyIsNotRunning || AskToRestartStandby; } }

        /// <summary>
        /// Both Running and Starting count as running; every other state counts as not running.
        /// </summary>
        private bool StandbyIsNotRunning { get { return _standbyState != StandbyState.Running && _standbyState != StandbyState.Starting; } }

        public string StandbyMessage
        { 
            get
            {
                // Example: with standby running and 30.2 hours left, this reads "approximately 30
                // hours" and offers a restart.
                return StandbyIsNotRunning ? "Standby is not running." + Environment.NewLine + "Select ‘Start standby and close’ to start standby." :
                                             "Standby will run for approximately " + RemainingStandbyHours +" hours." + Environment.NewLine + "Select ‘Restart standby and close’ to restart standby.";
            }
        }

        private bool AskToRestartStandby { get; }
    }
}
