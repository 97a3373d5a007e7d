using System;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Threading;
using Solrato.InstrumentCommunication;
using InstrumentSimulator.Model;

namespace InstrumentSimulator
{
    /// <summary>
    /// Main window: shows the simulated instrument that SimulatorManager runs and mirrors, and passes
    /// the user's actions on to it. A later start of the simulator asks this window to show itself or
    /// to exit through the registered window messages.
    /// </summary>
    internal partial class Main : Form
    {
        private readonly SimulatorManager _simulatorManager;

        /// <summary>
        /// Runs the queue of this thread's WPF Dispatcher, through which the link and monitors raise
        /// their events: under Mono the WinForms message loop does not serve it.
        /// </summary>
        private readonly Timer _dispatcherTimer = new Timer { Interval = 50 };

        /// <summary>
        /// The registered message ids; -1 where the system registers no window messages (no user32,
        /// as under Mono), so no other start can send them.
        /// </summary>
        private readonly int _showSimulatorMessage = -1;
        private readonly int _exitSimulatorMessage = -1;

        public Main(SimulatorStartupInfo startupParameters)
        {
            InitializeComponent();
            try
            {
                // Read in a method of its own, so that a missing user32 fails inside this try.
                var messages = new Func<int[]>(() => new[] { Native.WM_SHOWSIMULATOR, Native.WM_EXITSIMULATOR })();
                _showSimulatorMessage = messages[0];
                _exitSimulatorMessage = messages[1];
            }
            catch (TypeInitializationException)
            {
            }
            var settings = Properties.Settings.Default;
            // /SaveStateBetweenSessions: 1 saves the state, 2 starts from the default state, 0 keeps the setting.
            if (startupParameters.SaveStateBetweenSessions != 0)
                settings.SaveStateBetweenSessions = startupParameters.SaveStateBetweenSessions == 1;
            _simulatorManager = new SimulatorManager(startupParameters, settings.SaveStateBetweenSessions,
                settings.CloseChipHatchAutomatically, settings.ShowSimulatorConsoleWindow);
            _simulatorManager.StateUpdated += SimulatorManager_StateUpdated;
            UpdateUI(_simulatorManager.Model);
            _dispatcherTimer.Tick += DispatcherTimer_Tick;
            _dispatcherTimer.Start();
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == _showSimulatorMessage)
            {
                if (WindowState == FormWindowState.Minimized)
                    WindowState = FormWindowState.Normal;
                Activate();
            }
            else if (m.Msg == _exitSimulatorMessage)
            {
                Close();
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Pushes a frame that runs the queued operations and ends with a Background-priority one.
        /// </summary>
        private void DispatcherTimer_Tick(object sender, EventArgs e)
        {
            var frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => frame.Continue = false));
            Dispatcher.PushFrame(frame);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            _dispatcherTimer.Dispose();
            _simulatorManager.Dispose();
            Properties.Settings.Default.Save();
            base.OnFormClosed(e);
        }

        /// <summary>
        /// Raised from the link and monitor threads as well as from this one.
        /// </summary>
        private void SimulatorManager_StateUpdated(object sender, Instrument model)
        {
            if (InvokeRequired)
                BeginInvoke(new Action(() => UpdateUI(model)));
            else
                UpdateUI(model);
        }

        private void UpdateUI(Instrument model)
        {
            var hotel = model.Hotel;
            Text = "Instrument Simulator - " + (model.InstrumentType ?? _simulatorManager.SimulatorConfig.InstrumentType);
            _connectionLabel.Text = string.Join("  ", new[] { model.ConnectionState.ToString(), model.BootingMessage, model.StartupExitCodes }
                .Where(text => !string.IsNullOrEmpty(text)));
            UpdateShelf(_upperShelf, hotel, hotel.UpperTrayLoaded, hotel.UpperReagentRackType, hotel.UpperSamplePlateLocked, hotel.UpperReagentRackLocked);
            UpdateShelf(_lowerShelf, hotel, hotel.LowerTrayLoaded, hotel.LowerReagentRackType, hotel.LowerSamplePlateLocked, hotel.LowerReagentRackLocked);
            _doorMenuItem.Checked = hotel.DoorOpen;
            _sampleCompartment.IsLargeHotel = hotel.IsLargeHotel;
            _sampleCompartment.LoadedTray = model.SampleCompartmentTray;
            _sampleCompartment.TrayJammed = hotel.TrayJammed;
            _sampleCompartment.IsLightOn = model.IsSampleCompartmentLightsOn;
            _sampleCompartment.Rack1Name = model.Rack1Name;
            _sampleCompartment.Rack2Name = model.Rack2Name;
            _bufferControl.IsInstalled = model.IsBufferSelectorInstalled;
            _bufferControl.BufferSelectorConfiguration = model.Status.BufferSelectorOption;
            _bufferControl.SelectedBuffer = model.Status.BufferPosition;
            _statusControl.UpdateUI(model.Status);
        }

        private void UpdateShelf(ShelfControl shelf, SampleHotel hotel, bool loaded, Series1Rack rack, bool samplePlateLocked, bool reagentRackLocked)
        {
            shelf.HasRemovableTray = hotel.HasRemovableTray;
            shelf.IsLoaded = loaded;
            shelf.IsDoorOpen = hotel.DoorOpen;
            shelf.IsLightOn = hotel.IsLightOn;
            shelf.Series1Rack = rack;
            shelf.LockedSamplePlate = samplePlateLocked;
            shelf.LockedReagentRack = reagentRackLocked;
            shelf.LockRacksAutomatically = _simulatorManager.SimulatorConfig.LockAndChangeRackAutomatically;
        }

        private int ShelfNumber(object shelf)
        {
            return shelf == _upperShelf ? 1 : 2;
        }

        private void ShowError(ExitCode exitCode)
        {
            if (exitCode.IsError)
                MessageBox.Show(this, exitCode.ToString(), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private async void Shelf_ToggleTray(object sender, EventArgs e)
        {
            var position = sender == _upperShelf ? TrayPosition.Upper : TrayPosition.Lower;
            ShowError(((ShelfControl)sender).IsLoaded
                ? await _simulatorManager.UnloadTray(position)
                : await _simulatorManager.LoadTray(position));
        }

        /// <summary>
        /// The rack is also kept in the settings, from which the next start prepares the simulator.
        /// </summary>
        private async void Shelf_ChangedRack(object sender, EventArgs e)
        {
            var rack = ((ShelfControl)sender).Series1Rack;
            if (sender == _upperShelf)
                Properties.Settings.Default.RackOnUpperShelf = rack;
            else
                Properties.Settings.Default.RackOnLowerShelf = rack;
            ShowError(await _simulatorManager.LoadReagA(ShelfNumber(sender), rack == Series1Rack.ReagA));
        }

        private async void Shelf_LockRackChanged(object sender, EventArgs e)
        {
            var shelf = (ShelfControl)sender;
            ShowError(await _simulatorManager.LockRacks(ShelfNumber(shelf), shelf.LockedSamplePlate, shelf.LockedReagentRack));
        }

        private async void DoorMenuItem_Click(object sender, EventArgs e)
        {
            ShowError(_simulatorManager.Model.Hotel.DoorOpen
                ? await _simulatorManager.CloseDoor()
                : await _simulatorManager.OpenDoor());
        }

        private void RebootMenuItem_Click(object sender, EventArgs e)
        {
            _simulatorManager.RebootAsOnOff();
        }

        private void RebootInSafeModeMenuItem_Click(object sender, EventArgs e)
        {
            _simulatorManager.RebootInSafeMode();
        }

        private void RebootWithStartupExitCodesMenuItem_Click(object sender, EventArgs e)
        {
            if (SimulateStartupExitCodesDialog.DoModal(this, out var startupExitCodeList))
                _simulatorManager.RebootWithStartupFailures(startupExitCodeList);
        }

        private void ResetToDefaultStateMenuItem_Click(object sender, EventArgs e)
        {
            _simulatorManager.RebootAndResetToDefaultState();
        }

        private void ExitMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void SensorgramDisturbancesMenuItem_Click(object sender, EventArgs e)
        {
            SimulateSensorgramDisturbancesDialog.DoModal(this, _simulatorManager);
        }

        private async void RemainingStandbyTimeMenuItem_Click(object sender, EventArgs e)
        {
            await SimulateStandbyTimeDialog.DoModal(this, _simulatorManager);
        }
    }
}
