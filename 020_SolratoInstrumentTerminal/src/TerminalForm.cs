/*
 * Runs a text terminal for one instrument address. Lines typed or pasted into the TerminalTextBox
 * are sent through a pool of InstrumentLink objects, and their output, exit status and optional
 * run time are written back into the terminal; while capture is on, the output is also appended to
 * a file. A long-lived state-monitor link, a deployment monitor and a shared Connection raise
 * state, progress, device and error events that fill the status strip, while UpdateUI and
 * UpdateStatusUI recompute which menu items are enabled or visible. Each command link's Tag
 * records what kind of command it is running, so commandLink_Ready knows whether to report an exit
 * status, stay silent or continue a queue of pasted lines. Exit-code list lookups run on a
 * background task and are merged back on the UI thread, and closing the form unhooks and disposes
 * the links, monitors and connection registration it created.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Solrato.InstrumentTerminal.AutoComplete;
using Solrato.InstrumentTerminal.ConfigCompare;
using Solrato.InstrumentTerminal.Plot;
using Solrato.InstrumentTerminal.Properties;
using Solrato.InstrumentTerminal.StatusPlot;
using Solrato.InstrumentCommunication;
using Solrato.InstrumentCommunication.EventArgs;
using Solrato.InstrumentCommunication.Communication;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using System.Globalization;
using Settings = Solrato.InstrumentTerminal.Properties.Settings;

namespace Solrato.InstrumentTerminal
{
	public partial class TerminalForm : Form
	{
		/// <summary>
		/// Delegate type used only to marshal _simulator_Exited back to the UI thread through
		/// Invoke.
		/// </summary>
		private delegate void ExitedDeligate(object sender, System.EventArgs e);

        #region Private Members

        /// <summary>
        /// Instrument address this form works with. The constructor sets it once, and every link,
        /// queue, deployer, dialog and monitor the form creates is pointed at it.
        /// </summary>
        internal InstrumentAddress InstrumentAddress;
		
		/// <summary>
		/// Tag markers for command links. COMMAND_NORMAL is null and COMMAND_BLANKLINE is a bare
		/// object, so in commandLink_Ready both fail the "as string" and "as string[]" casts and a
		/// successful run is not reported. A user command stores its own text in Tag instead, and a
		/// pasted batch stores its remaining lines.
		/// </summary>
		private const  object COMMAND_NORMAL = null;
		private readonly object COMMAND_BLANKLINE = new object();

		/// <summary>
		/// Set to true only by the BelvitraComUsage key handler in InitiateInstrumentRelatedStates.
		/// It is reset whenever the state reaches Initiating or Online, and it is read when the
		/// Debug menu opens to show or hide the matching item.
		/// </summary>
		private bool         _isBelvitraComSupported             = false;

        /// <summary>
        /// Non-null only while a simulator started from the Tools menu is running. UpdateUI uses it
        /// to choose between the Start and Stop items.
        /// </summary>
        private InstrumentSimulator _simulator = null;
        /// <summary>
        /// Long-lived link whose ConnectionStateChanged events drive the status strip. IsOnline,
        /// and through it most menu states, is derived from this link's ConnectionState.
        /// </summary>
        private InstrumentLink _connectionStateMonitor = null;
        /// <summary>
        /// Deployment monitor that stays connected for the life of the form. Its Progress and
        /// DeploymentReady events drive the status progress bar, and its DeploymentLogFileName
        /// enables the deployment-log view. Deployments started from the File menu use their own
        /// InstrumentDeployer instances.
        /// </summary>
        private InstrumentDeployer _deploymentMonitor = null;
        /// <summary>
        /// Pool of command links, kept in creation order. GetInstrumentLink reuses the first idle
        /// link and otherwise appends a new one. The list only grows until the form closes.
        /// </summary>
        private List<InstrumentLink> _commandLinkList = new List<InstrumentLink>();
		/// <summary>
		/// Last snapshot of the terminal text made by Take Snapshot.
		/// </summary>
		private Snapshot _currentSnapshot = null;
        /// <summary>
        /// Latest upload-and-display request. UploadAndDisplay refuses to start another one while
        /// this one reports IsBusy.
        /// </summary>
        private Snapshot _uploadSnapshot = null;
        /// <summary>
        /// Capture file chosen in the Capture Output dialog. It is kept after capture stops, so the
        /// dialog offers the same name the next time.
        /// </summary>
        private string _captureFileName = "";
        private bool _captureOutput = false;
        /// <summary>
        /// Path of the end-user exit-code message file, chosen in the constructor. The matching
        /// View item is visible only while this file exists.
        /// </summary>
        private string _exitCodeUserMessagesFileName;
        /// <summary>
        /// Current exit-code list information. It is replaced by a new instance on each connection
        /// state change, and the background finder started for that instance then fills it in
        /// place.
        /// </summary>
        private ExitCodeListInfo _exitCodeListInfo = new ExitCodeListInfo();
        private Connection _connection;
        /// <summary>
        /// Temporary file that holds the last connection error text. It is created on the first
        /// click of the error label, reused afterwards and deleted in TerminalForm_FormClosing.
        /// </summary>
        private string _connectionErrorMessageFile = null;

        /// <summary>
        /// Static, so the communication library's debug settings are copied from the application
        /// settings only once per process, by whichever TerminalForm is built first.
        /// </summary>
        private static bool IsDebugInitialized = false;

        /// <summary>
        /// Both queues connect lazily, the first time a download or upload is requested. Both
        /// report through the same _downloadQueue_Error and _downloadQueue_Message handlers.
        /// </summary>
        private DownloadQueue _downloadQueue = new DownloadQueue();
        private UploadQueue _uploadQueue = new UploadQueue();
		/// <summary>
		/// Instrument directory that downloaded files are queued for. It is cleared whenever the
		/// connection state falls to Offline or below.
		/// </summary>
		internal string CurrentInstrumentDirectory = "";
        /// <summary>
        /// Restarted when the USB device reports online and reset when it goes offline.
        /// UpdateStatusUI reads its elapsed time for the safe-boot countdown.
        /// </summary>
        private Stopwatch _deviceOnlineStopwatch = new Stopwatch();

		#endregion
        /// <summary>
        /// Per-link stopwatches for Measure Run Times. SendCommand restarts the watch of the link
        /// it uses, and commandLink_Ready stops that watch and appends its elapsed time to the exit
        /// line.
        /// </summary>
        Dictionary<InstrumentLink, Stopwatch> _commandRunTimes = new Dictionary<InstrumentLink, Stopwatch>(); 
        /// <summary>
        /// Maps the shared connection to a one-word USB device state, checked in a fixed priority.
        /// A disabled connection reports "Disabled" even when the device is also blocked or
        /// offline; after that come "In use" and "Offline", and "Online" is returned only when none
        /// of these apply.
        /// </summary>
        private string GetUsbDeviceState()
        {
            if (!_connection.Enabled)
            {
                return "Disabled";
            }
            if (_connection.IsDeviceBlocked)
            {
                return "In use";
            }
            if (!_connection.IsDeviceOnline)
            {
                return "Offline";
            }
            return "Online";
        }

        /// <summary>
        /// Static, so it is shared by all terminal forms. It holds the schema path last offered or
        /// chosen in the Save Communication Settings Schema dialog.
        /// </summary>
        private static string _xsdFileName;
        /// <summary>
        /// Writes keyed messages to the status label. States such as Downloading and QueueRunning
        /// can be displayed, coloured and cleared independently of each other.
        /// </summary>
        private StatusMessageHandler _statusMessage;
        

		#region Properties

        /// <summary>
        /// Relies on ConnectionState values being ordered, so Initiating and every later state
        /// count as online. It is false when no state monitor exists, as during the first UpdateUI
        /// call in the constructor.
        /// </summary>
        private bool IsOnline
        {
            get { return _connectionStateMonitor != null && _connectionStateMonitor.ConnectionState >= ConnectionState.Initiating; }
        }

        #endregion			

        /// <summary>
        /// Refreshes the parts of the status strip that depend on the device and the connection. It
        /// is called on connection state changes, on device state changes and on every safe-boot
        /// timer tick.
        /// </summary>
        private void UpdateStatusUI()
        {

            if (InstrumentAddress.Type == InstrumentAddress.PortType.USB)
            {
                _deviceStateStatusLabel.Text = "USB Device: " + GetUsbDeviceState();            
                // The USB label stays visible while the connection is Offline or below. It also
                // stays visible when the connection is further along but the device itself is not
                // online.
                _deviceStateStatusLabel.Visible= _connection.State <= ConnectionState.Offline || (!_connection.IsDeviceOnline && _connection.State > ConnectionState.Offline);
            }

            
            // Once the connection is past Offline, the instrument labels hold values set by
            // InstrumentConnectionStateChanged. They are left untouched, and the rest of this
            // method is skipped.
            if (_connection.State > ConnectionState.Offline)
            {
                return;
            }

           

            // At Offline or below, the identity labels from the last connection are blanked so
            // stale values are not shown.
            _instrumentTypeStatusLabel.Text = "";
            _instrumentIdStatusLabel.Text = "";
            _macAddressStatusLabel.Text = "";
            _flagsStatusLabel.Text = "";
            _productVersionStatusLabel.Text = "";
            _firmwareTypeStatusLabel.Text = "";
            _startupErrorsStatusLabel.Text = "";

            if (InstrumentAddress.Type == InstrumentAddress.PortType.USB)
            {
                string overlayMessage = "";

                // Safe-boot countdown. From 5 to 40 seconds after the device came online, the type
                // label shows the seconds left, computed with integer division. For example,
                // 12,500 ms elapsed gives (40000 - 12500) / 1000 = 27 s. After 40 s the safe-boot
                // timer is switched off, so the ticks stop and the label stays empty.
                if (_connection.IsDeviceOnline && _deviceOnlineStopwatch.ElapsedMilliseconds > 5000)
                {
                    if (_deviceOnlineStopwatch.ElapsedMilliseconds < 40000)
                    {
                        overlayMessage = $"      Reboot to trig safe boot: {(40000 - _deviceOnlineStopwatch.ElapsedMilliseconds)/1000} s";
                    }
                    else
                    {
                        _safeBootTimer.Enabled = false;
                    }
                }

                // On USB the type label doubles as the countdown overlay, and it is empty unless
                // the countdown is running.
                _instrumentTypeStatusLabel.Text = overlayMessage;
            }

            // Checked when the connection is disabled, and also when there is no connection,
            // because the null-conditional then yields null, which is not equal to true.
            _disableConnectionMenuItem.Checked = (_connection?.Enabled != true);

        }

        /// <summary>
        /// Recomputes the enabled and visible states of most menu items from IsOnline, the
        /// exit-code info, the state monitor, the deployment monitor and the simulator. It is
        /// called after settings change, after state changes, after simulator start or stop, and
        /// when the View menu opens.
        /// </summary>
        private void UpdateUI()
        {
            var debugSettings = Solrato.InstrumentCommunication.Settings.Default.Debug;

            bool logging = debugSettings.Output.IsEnabled;            
            logMenuItem.Checked = logging;

            var isOnline = IsOnline;
            
            _deployFirmwareMenuItem.Enabled = isOnline;
            _uploadMenuItem.Enabled = isOnline;
            _downloadMenuItem.Enabled = isOnline;
            _editInstrumentConfigurationMenuItem.Enabled = isOnline;
            // The exit-code items are usable when the list was found or when an error message
            // about it exists, because both click handlers offer a way forward in either case.
            _instrumentExitCodeListMenuItem.Enabled = _exitCodeListInfo.IsErrorMessage || _exitCodeListInfo.IsValid;
            _instrumentExitCodeDescriptionMenuItem.Enabled = _exitCodeListInfo.IsErrorMessage || _exitCodeListInfo.IsValid;
            // File.Exists returns false for a missing path, so the item stays hidden until the
            // user-message file is present.
            _findExitCodeDescriptionForEndUserMenuItem.Visible = File.Exists(_exitCodeUserMessagesFileName);
            _findExitCodeDescriptionForEndUserMenuItem.Enabled = _exitCodeListInfo.IsErrorMessage || _exitCodeListInfo.IsValid;
            _viewBootLogMenuItem.Enabled = isOnline;
            _viewErrorLogMenuItem.Enabled = isOnline;
            _viewStatusMenuItem.Enabled = isOnline;
            _viewStatusPlotMenuItem.Enabled = isOnline;
            _viewDipsSensorgramsOrCurvesMenuItem.Enabled = isOnline;
        
            _viewSimulatorRootDirectoryMenu.Enabled = isOnline;
            // The simulator-directory item is shown only when the monitor's connection data marks
            // the instrument as a simulator. With no monitor, it stays hidden.
            if (_connectionStateMonitor == null)
            {
                _viewSimulatorRootDirectoryMenu.Visible = false;
            }
            else
            {
                _viewSimulatorRootDirectoryMenu.Visible = _connectionStateMonitor.ConnectionData.IsSimulator;
            }
            
            // Enabled only when the deployment monitor has produced a log file name.
            if (_deploymentMonitor == null)
            {
                _viewDeploymentLogMenuItem.Enabled = false;
            }
            else
            {
                _viewDeploymentLogMenuItem.Enabled = !string.IsNullOrWhiteSpace(_deploymentMonitor.DeploymentLogFileName);
            }
            // Enabled when the communication library is configured to write its debug output to a
            // file.
            _viewCommunicationLogMenuItem.Enabled = !string.IsNullOrWhiteSpace(debugSettings.Output.ToFileName);

            bool isSimulationRunning = _simulator != null;
            

            // These read IsOnline again rather than the local copy taken above; both come from the
            // same monitor state.
            _toolsInstrumentPopupMenuItem.Enabled = IsOnline;
            _synchronizeInstrumentTimeMenuItem.Enabled = IsOnline;
            _checkInstrumentTimeMenuItem.Enabled = IsOnline;

            _startSimulatorMenuItem.Visible = !isSimulationRunning;
            _stopSimulatorMenuItem.Visible = isSimulationRunning;

            // This only hides the clear-startup-errors items. Showing them is left to
            // InstrumentConnectionStateChanged, which sets them from the start-failure flag.
            if (!isOnline)
            {
                _clearBootErrorSeparatorMenuItem.Visible = false;
                _clearBootErrorsMenuItem.Visible = false;
            }

            // Enabled once _connection exists. During the first call from the constructor,
            // _connection is still null.
            _disableConnectionMenuItem.Enabled = (_connection != null);

            _commandLogMenuItem.Enabled = isOnline;
            _debugLogMenuItem.Enabled = isOnline;
            _serverLogMenuItem.Enabled = isOnline;
            _usbMasterLogMenuItem.Enabled = isOnline;
            _socketMasterLogMenuItem.Enabled = isOnline;
            _FPGALogMenuItem.Enabled = isOnline;
            _pauseLogMenuItem.Enabled = isOnline;
            _usageAlertsLogMenuItem.Enabled = isOnline;            
            protocolLogMenuItem.Enabled = isOnline;
            _expressionEvaluatorLogMenuItem.Enabled = isOnline;
            westernBlotLogMenuItem.Enabled = isOnline;

            // The western-blot submenu appears only for the two matching instrument types, and
            // only while online.
            _elphoExpressPopupMenuItem.Visible = IsRentevanWB() && isOnline;
            _elphoExpressPopupMenuItem.Enabled = isOnline;

            _spiDebugMenuItem.Enabled = isOnline;
            _instrumentPlatformHelpMenuItem.Enabled = isOnline;
        }

        /// <summary>
        /// Compares the connected instrument type with two names, ignoring case. With no state
        /// monitor, the type is treated as empty and the result is false.
        /// </summary>
        private bool IsRentevanWB()
        {
            string instrumentType = _connectionStateMonitor?.ConnectionData.InstrumentType ?? "";
            return instrumentType.Equals("ElphoExpress", StringComparison.OrdinalIgnoreCase) || instrumentType.Equals("RentevanWB", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Loads the per-form terminal defaults: the recent-command limit and list, and the font.
        /// Once per process, it also copies the logging options from the application settings to
        /// the communication library and applies them.
        /// </summary>
        private void LoadDefaultSettings()
        {
            _terminalEditor.InitializeDefaults(Settings.Default.MaxRecentCommands, Settings.Default.RecentCommands, Settings.Default.TerminalFont);

            if (!IsDebugInitialized)
            {
                IsDebugInitialized = true;

                var sett = Solrato.InstrumentCommunication.Settings.Default.Debug;

                sett.LogDeployment = Settings.Default.LogDeployment;
                sett.LogErrors= Settings.Default.LogErrors;
                sett.LogInput = Settings.Default.LogInput;
                sett.LogOutput = Settings.Default.LogOutput;
                sett.LogPacketInfo = Settings.Default.LogPacketHeaders;
                sett.LogReplyThread = Settings.Default.LogReplyThread;
                sett.LogStatus = Settings.Default.LogStatus;
                sett.IncludeTimestamps = Settings.Default.LogIncludeTimestamps;
                sett.IncludeLinkIds = Settings.Default.LogIncludeLinkIds;

                // File logging uses the configured file name only when LogToFile is set; otherwise
                // an empty file name is passed. The console flag and the maximum file size are
                // passed through unchanged.
                DebugOutputSettings output = new DebugOutputSettings(Settings.Default.LogToConsole,
                                                                     Settings.Default.LogToFile ? Settings.Default.LogFileName : "",
                                                                     Settings.Default.LogFileMaxSize);
                sett.Output = output;

                sett.Apply();
            }

            // UpdateUI runs here before any monitor or connection exists, so every
            // online-dependent item starts disabled.
            UpdateUI();
        }

        /// <summary>
        /// Builds a classic ContextMenu for the terminal that reuses the main menu texts, click
        /// handlers and shortcuts, with "-" producing a separator. The items are kept in fields so
        /// the Popup handler can enable or disable them.
        /// </summary>
        private void SetupContextMenu()
        {
            _copyContextMenuItem = new MenuItem(_copyMenuItem.Text, _copyMenuItem_Click, Shortcut.CtrlC);
            _pasteContextMenuItem = new MenuItem(_pasteMenuItem.Text, _pasteMenuItem_Click, Shortcut.CtrlV);
            _clearContextMenuItem = new MenuItem(clearMenuItem.Text, clearMenuItem_Click, Shortcut.CtrlDel);

            _terminalEditor.ContextMenu = new ContextMenu(new MenuItem[] {_copyContextMenuItem, _pasteContextMenuItem, new MenuItem("-"), _clearContextMenuItem});

            _terminalEditor.ContextMenu.Popup += ContextMenuOnPopup;
        }

        /// <summary>
        /// Refreshed each time the context menu pops up. Paste needs text on the clipboard, and
        /// copy needs a selection. Any exception from these checks is swallowed, which leaves the
        /// items as they were.
        /// </summary>
        private void ContextMenuOnPopup(object sender, System.EventArgs e)
        {
            try
            {
                
                _pasteContextMenuItem.Enabled = Clipboard.ContainsText();
                _copyContextMenuItem.Enabled = _terminalEditor.HasSelectedText;
            }
            catch
            {
            }
        }

        private MenuItem _pasteContextMenuItem;
        private MenuItem _copyContextMenuItem;
        private MenuItem _clearContextMenuItem;

        #region Constructors

        /// <summary>
        /// Builds the form, connects its monitors and the shared connection for the given address,
        /// and starts the first exit-code lookup. A null address falls back to the address stored
        /// in the settings, and a null title falls back to "Instrument Terminal".
        /// </summary>
        public TerminalForm(InstrumentAddress connectTo, string title)
        {
            // Turns on double-buffered, fully user-painted drawing for the form.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

            // InitializeComponent must run first, because SetupContextMenu reads the menu item
            // texts and attaches to _terminalEditor.
            InitializeComponent();
            SetupContextMenu();

            _statusMessage = new StatusMessageHandler(_toolStripStatusLabel);

            LoadDefaultSettings();

            // Sizes the window so the client area fits 120 characters of the terminal font plus a
            // vertical scrollbar, two borders and 4 extra pixels. For example, if the 120 zeros
            // measure 1,080 px, the client width becomes 1,080 plus the scrollbar width, twice the
            // border width, and 4. This is done once; a later font change does not resize the
            // form.
            Size textSize = TextRenderer.MeasureText(new string('0', 120), _terminalEditor.TerminalFont);
            this.Width = this.Width - ClientSize.Width + textSize.Width + SystemInformation.VerticalScrollBarWidth + SystemInformation.BorderSize.Width * 2 + 4;

            if (connectTo == null)
            {
                InstrumentAddress = new InstrumentAddress(Settings.Default.IPAddress);
            }
            else
            {
                InstrumentAddress = connectTo;
            }

            if (title == null)
            {
                title = "Instrument Terminal";
            }

            _connectionStatusLabel.Text = "";
            DisplayOnlyForInternalUseMessage();

            // Both error indicators start hidden. The communication-error handler and the state
            // handler show them when needed.
            _connectionErrorsStatusLabel.Visible = false;
            _startupErrorsStatusLabel.Visible = false;

            // Handlers are attached before Connect is called, so reports raised once connecting
            // starts reach this form.
            _connectionStateMonitor = new InstrumentLink();
            _connectionStateMonitor.ConnectionStateChanged += InstrumentConnectionStateChanged;

            _deploymentMonitor = new InstrumentDeployer(); 
            _deploymentMonitor.Progress += _deploymentMonitor_Progress;
            _deploymentMonitor.DeploymentReady += _deploymentMonitor_DeploymentReady;

            _deploymentMonitor.Connect(InstrumentAddress);
            _connectionStateMonitor.Connect(InstrumentAddress);

            // Gets the shared terminal connection from the communication manager. The
            // AddConnection call on the next line is matched by RemoveConnection in OnClosed.
            _connection = InstrumentCommunicationManager.Instance.GetTerminalConnection(InstrumentAddress);
            TerminalConnectionCounter.AddConnection(InstrumentAddress);
            _connection.UnhandledOutput += _connection_UnhandledOutput; 
            _connection.CommunicationError += _connection_CommunicationError;
            _connection.DeviceStateChanged += ConnectionDeviceStateChanged;
            

            // The upload queue reuses the download handlers, so both kinds of transfer report
            // errors and messages the same way.
            _downloadQueue.Error += new ErrorEventHandler(_downloadQueue_Error);
            _downloadQueue.Message += new MessageEventHandler(_downloadQueue_Message);

            _uploadQueue.Error += new ErrorEventHandler(_downloadQueue_Error);
            _uploadQueue.Message += new MessageEventHandler(_downloadQueue_Message);

            this.Text = title + " - " + InstrumentAddress.ToString();

            
            // Looks for the user-message file in the application folder first, then in its System
            // subfolder. If neither exists, the first path is kept and the menu item stays hidden.
            _exitCodeUserMessagesFileName = Path.Combine(Application.StartupPath, "InstrumentExitCodeUserMessages.txt");
            if (!File.Exists(_exitCodeUserMessagesFileName))
            {
                string otherLocation = Path.Combine(Application.StartupPath, @"System\InstrumentExitCodeUserMessages.txt");
                if (File.Exists(otherLocation))
                {
                    _exitCodeUserMessagesFileName = otherLocation;
                }
            }

            // First exit-code lookup. The finder checks the monitor state when the task runs; if
            // the monitor is not yet Initiating, the finder is built without the address.
            _exitCodeListInfo = new ExitCodeListInfo();
            StartInstrumentExitCodeListFinderDeamon(_exitCodeListInfo);

        }


        /// <summary>
        /// Mirrors deployment progress in the status bar. The bar is made visible on the first
        /// report, and any failure is shown in a message box rather than thrown back to the
        /// deployer.
        /// </summary>
        void _deploymentMonitor_Progress(object sender, ProgressReportEventArgs e)
        {
            try
            {
                _statusProgressBar.Value = e.PercentCompleted;
                if (!_statusProgressBar.Visible)
                {
                    _statusProgressBar.Visible = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Hides and zeroes the progress bar when a monitored deployment ends. The error message
        /// and exit code are shown only when the deployment failed.
        /// </summary>
        void _deploymentMonitor_DeploymentReady(object sender, DeploymentReadyEventArgs e)
        {
            try
            {
                _statusProgressBar.Visible = false;
                _statusProgressBar.Value = 0;

                if (!e.Successful)
                {
                    MessageBox.Show(this, $"{e.ErrorMessage}\r\n\r\nExitCode: {e.ExitCode}", 
                        "Deployment", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Writes a fixed four-line warning into the terminal. The constructor calls it before any
        /// instrument output can arrive.
        /// </summary>
        private void DisplayOnlyForInternalUseMessage()
        {
            StringBuilder msg = new StringBuilder();
            msg.AppendLine("WARNING!");
            msg.AppendLine("Only for internal use by trained Mimera personnel.");
            msg.AppendLine("Incorrect use may cause permanent damage to the instrument.");
            msg.AppendLine("");
             
             _terminalEditor.AddOutputLineToTerminal(msg.ToString());
        }

        /// <summary>
        /// Parameterless constructor. It passes a null address, so the constructor falls back to
        /// the IP address stored in the settings.
        /// </summary>
        public TerminalForm() : this(null, "Instrument Terminal") 
		{

        }

        #endregion
        #region Event Handlers

        /// <summary>
        /// Central reaction to connection state changes. It fills the status labels from the event
        /// data, decodes the state flags, manages the progress bar and error timer, resets
        /// per-connection data when going offline, prepares the prompt and feature checks when
        /// online, and restarts the exit-code lookup.
        /// </summary>
        private void InstrumentConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            // Events that arrive after the form has been disposed are ignored.
            if(this.IsDisposed) return;
            try
            {
                var data = e.ConnectionData;
                var state = e.State;

                _connectionStatusLabel.Text = state.ToString();
                // For Failure and CommunicationFailure, the failure exit code is appended to the
                // state name, separated by " - ".
                if ((state == ConnectionState.Failure) ||
                    (state == ConnectionState.CommunicationFailure)) 
                {
                    _connectionStatusLabel.Text = _connectionStatusLabel.Text + $" - {e.FailureExitCode}";
                }

                _instrumentIdStatusLabel.Text = ("     Id: " + e.InstrumentId.ToString());
                _instrumentTypeStatusLabel.Text = "     Type: " + e.InstrumentType;
                _productVersionStatusLabel.Text = "     Version: " + data.ProductVersion;
                _firmwareTypeStatusLabel.Text = "     Hardware: " + data.FirmwareType;
                _macAddressStatusLabel.Text = "     MAC: " + e.MACAddress;

                bool hasStartupExitCodes = false;
                string flags="";
                // Each flag adds its own text. For example, with both SF_SAFEBOOT and SF_SIMULATOR
                // set, the label reads "  Safe Boot!     Simulator".
                if (((int)e.Flags & (int)StateFlags.SF_SAFEBOOT)==(int)StateFlags.SF_SAFEBOOT)
                {
                	flags += "  Safe Boot!";
                }
                if (((int)e.Flags & (int)StateFlags.SF_STARTFAILURE)==(int)StateFlags.SF_STARTFAILURE)
                {
                    hasStartupExitCodes = true;
                    flags += "  Instrument startup error(s)!";
                    
                }
                // The start-failure flag alone decides whether the clear-startup-errors menu items
                // and the error icon are visible.
                _clearBootErrorSeparatorMenuItem.Visible = hasStartupExitCodes;
                _clearBootErrorsMenuItem.Visible = hasStartupExitCodes;
                
                if (((int)e.Flags & (int)StateFlags.SF_SIMULATOR) == (int)StateFlags.SF_SIMULATOR)
                {
                	flags += "     Simulator";
                }
                if (((int)e.Flags & (int)StateFlags.SF_DEBUGGER) == (int)StateFlags.SF_DEBUGGER)
                {
                	flags += "     Using debugger";
                }
                
                _flagsStatusLabel.Text = flags;
                _startupErrorsStatusLabel.Visible = hasStartupExitCodes;

                // The progress bar is kept only while Initiating or Loading; any other state hides
                // it.
                if (state != ConnectionState.Initiating && state != ConnectionState.Loading)
                {
                    _statusProgressBar.Visible = false;
                }

                // Starts the hide timer, which has a 10,000 ms interval. About 10 s later, any
                // connection-error indicator that is still shown is hidden.
                if (state == ConnectionState.Initiating || state == ConnectionState.Loading || state == ConnectionState.Online || state == ConnectionState.Offline)
                {
                    _hideConnectionErrorTimer.Start();
                }

                // A fresh autocomplete source is created for every state of Connecting or higher,
                // so the completions match the instrument currently connected. The BelvitraCom support
                // flag is reset until the check below sees the key again.
                if (state >= ConnectionState.Initiating)
                {
                    _isBelvitraComSupported = false; 
                    _terminalEditor.AutoComplete = new AutoComplete.AutoComplete(new InstrumentRun(InstrumentAddress));
                }

                // At Offline or below, the Downloading and QueueRunning status texts and the
                // current instrument directory no longer apply, so they are cleared.
                if (state <= ConnectionState.Offline)
                {
                    _statusMessage.Clear(StatusState.Downloading | StatusState.QueueRunning);

                    this.CurrentInstrumentDirectory = "";
                }

                // Runs after the labels above are set. Past Offline it changes only the USB device
                // label, so the values just written remain.
                UpdateStatusUI();


                if (state >= ConnectionState.Online)
				{
                    
					_isBelvitraComSupported = false;

                    // When the instrument reports startup errors, a utility echo prints them. The
                    // one-second pause comes before the blank prompt command is sent.
                    if (hasStartupExitCodes)
                    {
                        SendCommand("Echo Instrument startup error(s): %S{StartupExitCodes}", utilityCommand: true);
                        System.Threading.Thread.Sleep(1000);
                    }

                    // An empty command line makes SendCommand print the instrument prompt.
                    SendCommand("");

                    InitiateInstrumentRelatedStates();
				}


                // A new info object is created for each state, so a lookup started for an earlier
                // state fills an object the form no longer holds.
                _exitCodeListInfo = new ExitCodeListInfo();
                StartInstrumentExitCodeListFinderDeamon(_exitCodeListInfo);

                UpdateUI();
            }
            catch (System.Exception exc)
            {
                MessageBox.Show(exc.ToString());
            }
        }

        /// <summary>
        /// Marks BelvitraCom as supported only when a "BelvitraComUsage" key comes back from a single status
        /// query. The monitor disposes itself when it reports Ready.
        /// </summary>
        private void InitiateInstrumentRelatedStates()
		{
			new InstrumentBackgroundRun(InstrumentAddress);

            InstrumentKeyValueMonitor monitorOnce = new InstrumentKeyValueMonitor(InstrumentAddress,
                                                                                  true,
                                                                                  System.Windows.Threading.Dispatcher.CurrentDispatcher);

            monitorOnce.AddKeyHandler("BelvitraComUsage", (s) => _isBelvitraComSupported = true);
            monitorOnce.Ready += (o, args) => monitorOnce.Dispose();
            monitorOnce.Start("status -i BelvitraComUsage*");
		}

        /// <summary>
        /// Output from the shared connection that no command link claimed. It is marshalled to the
        /// UI thread with BeginInvoke, which does not block the caller.
        /// </summary>
        private void _connection_UnhandledOutput(object sender, OutputEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new OutputEventHandler(_connection_UnhandledOutput), new object[] { sender, e });
                return;
            }

            Output(e.Text);
        }

        /// <summary>
        /// Shows the connection-error icon and sets the tooltip text for the latest error. The hide
        /// timer started on later state changes removes the icon again.
        /// </summary>
        private void _connection_CommunicationError(object sender, CommunicationErrorEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler<CommunicationErrorEventArgs>(_connection_CommunicationError), new object[] { sender, e });
                return;
            }
            try
            {
                var hadConnectionError = _connectionErrorsStatusLabel.Visible;

                _connectionErrorsStatusLabel.Visible = true;

                // The tooltip delays are set only once: the tooltip stays up for 30 s and appears
                // after 100 ms.
                if (_connectionErrorToolTip.AutoPopDelay != 30000)
                {
                    _connectionErrorToolTip.AutoPopDelay = 30000;
                    _connectionErrorToolTip.InitialDelay = 100;
                    _connectionErrorToolTip.ReshowDelay = 100;
                }

                


                // The tooltip text is the exit code, a blank line, then the message. The same
                // string is kept in Tag for the click handler.
                string tooltip = e.ExitCode.ToString();

                tooltip += System.Environment.NewLine;
                tooltip += System.Environment.NewLine;
                tooltip += e.Message;

                // If the icon was already showing the same text, the tooltip is not reset.
                if (hadConnectionError && (string) _connectionErrorToolTip.Tag == tooltip)
                {
                    return;
                }

                _connectionErrorToolTip.Tag = tooltip;
                _connectionErrorToolTip.SetToolTip(_statusStrip,tooltip);


            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Tracks USB device online and offline transitions. It restarts or clears the online
        /// stopwatch and runs the one-second safe-boot timer only while the device is online.
        /// Exceptions are swallowed.
        /// </summary>
        void ConnectionDeviceStateChanged(object sender, DeviceStateChangedEventArgs e)
        {
            try
            {

                if (this.InvokeRequired)
                {
                    BeginInvoke(new EventHandler<DeviceStateChangedEventArgs>(ConnectionDeviceStateChanged), new object[] { sender, e });
                    return;
                }

                if (e.IsOnline)
                {
                    _deviceOnlineStopwatch.Restart();
                }
                else
                {
                    _deviceOnlineStopwatch.Stop();
                    _deviceOnlineStopwatch.Reset();
                }

                _safeBootTimer.Interval = 1000;
                _safeBootTimer.Enabled = e.IsOnline;
                
                UpdateStatusUI();
            }
            catch (Exception)
            {
                
            }
        }

        /// <summary>
        /// Clicking the error icon shows the last error as a tooltip, writes it to the reusable
        /// temp file in code page 1252, opens that file in Notepad and copies the text to the
        /// clipboard.
        /// </summary>
        private void _connectionErrorsStatusLabel_Click(object sender, EventArgs e)
        {
            try
            {
                _connectionErrorToolTip.Show((string)_connectionErrorToolTip.Tag, _statusStrip);
                _connectionErrorToolTip.ShowAlways = true;

                if (string.IsNullOrWhiteSpace(_connectionErrorMessageFile))
                {
                    _connectionErrorMessageFile = Path.GetTempFileName();
                }

                File.WriteAllText(_connectionErrorMessageFile, (string)_connectionErrorToolTip.Tag, Encoding.GetEncoding(1252)); //ANSI encoding
                Utilities.StartNotepad(this, _connectionErrorMessageFile);

                Clipboard.Clear();
                Clipboard.SetText((string)_connectionErrorToolTip.Tag);
            }
            catch (Exception exc)
            {
                MessageBox.Show(this, exc.ToString());
            }
        }

        /// <summary>
        /// One-shot: the timer stops itself, hides the error icon, and shows an empty tooltip so
        /// any balloon still on screen goes away.
        /// </summary>
        private void _hideConnectionErrorTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                _hideConnectionErrorTimer.Stop();
                _connectionErrorToolTip.ShowAlways = false;
                _connectionErrorsStatusLabel.Visible = false;
                _connectionErrorToolTip.Show("", _statusStrip);
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Uses Invoke, not BeginInvoke, so the queue's thread waits until the user closes the
        /// error box.
        /// </summary>
        private void _downloadQueue_Error(object sender, ErrorEventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new ErrorEventHandler(_downloadQueue_Error), new object[] { sender, e });
                return;
            }

            MessageBox.Show(this, e.Message, "Error " + this.Text);
        }

        /// <summary>
        /// Shows queue progress as the Downloading status and schedules it to clear after two
        /// minutes. Refresh repaints the strip immediately.
        /// </summary>
        private void _downloadQueue_Message(object sender, MessageEventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new MessageEventHandler(_downloadQueue_Message), new object[] { sender, e });
                return;
            }

            _statusMessage.Display(StatusState.Downloading, e.Message);
            _statusMessage.ClearAfterDelay(StatusState.Downloading, TimeSpan.FromMinutes(2));
            _statusStrip.Refresh();
        }

        #endregion

 
        /// <summary>
        /// Appends output to the capture file, reopening it for every write. Any I/O failure is
        /// swallowed, so a capture problem never interrupts the terminal.
        /// </summary>
        private void CaptureOutput(string output)
        {
            if (!_captureOutput)
            {
                return;
            }
            try
            {

                // The file was created with a two-byte byte-order mark, so the append starts past
                // position 0 and StreamWriter does not write its Encoding.Unicode preamble again.
                using (StreamWriter writer = new StreamWriter(_captureFileName, true, Encoding.Unicode))
                {
                    writer.Write(output);
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// Single path for terminal output. Every line shown in the editor is also captured while
        /// capture is on.
        /// </summary>
        private void Output(string output)
        {
            _terminalEditor.AddOutputLineToTerminal(output);
            if (_captureOutput)
            {
                CaptureOutput(output);
            }
        }

        private void TerminalForm_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Persists the recent commands, then unhooks and disposes every command link that is still
        /// connected, before emptying the pool. Errors are swallowed so closing proceeds.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            try
            {
                Settings.Default.RecentCommands = _terminalEditor.GetRecentCommands();
                Settings.Default.Save();

                foreach (var commandLink in _commandLinkList)
                {
                    if (commandLink.IsConnected())
                    {
                        commandLink.Output -= commandLink_Output;
                        commandLink.Ready -= commandLink_Ready;
                        commandLink.Dispose();
                    }
                }

                _commandLinkList.Clear();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Releases what the constructor set up: the state monitor, the deployment monitor and the
        /// shared connection's handlers, and it decrements the terminal connection count for the
        /// address.
        /// </summary>
        protected override void OnClosed(System.EventArgs e)
        {
            if (_connectionStateMonitor != null)
            {
                _connectionStateMonitor.ConnectionStateChanged -= InstrumentConnectionStateChanged;
                _connectionStateMonitor.Dispose();
                _connectionStateMonitor = null;
            }

            if (_deploymentMonitor != null)
            {
                _deploymentMonitor.Progress -= _deploymentMonitor_Progress;
                _deploymentMonitor.DeploymentReady -= _deploymentMonitor_DeploymentReady;
                _deploymentMonitor.Dispose();
                _deploymentMonitor = null;
            }

            if (_connection != null)
            {
                _connection.UnhandledOutput -= _connection_UnhandledOutput;
                _connection.CommunicationError -= _connection_CommunicationError;
                _connection.DeviceStateChanged -= ConnectionDeviceStateChanged;
                TerminalConnectionCounter.RemoveConnection(_connection.Address);
                _connection = null;
            }

            base.OnClosed(e);
        }

        /// <summary>
        /// Returns the first idle link in the pool. When every link is busy, it creates, connects
        /// and subscribes a new one, which lets several commands run at once, each on its own link.
        /// </summary>
        private InstrumentLink GetInstrumentLink()
		{
			foreach ( InstrumentLink link in  _commandLinkList)
			{
				if (!link.IsBusy)
				{
					return link;
				}
			}

			var newLink = new InstrumentLink();
		    _commandLinkList.Add(newLink);

		    newLink.Connect(InstrumentAddress);
		    newLink.Output += commandLink_Output;
		    newLink.Ready += commandLink_Ready;

		    return newLink;
		}

        /// <summary>
        /// Runs when a command link finishes. The link's Tag decides what happens next: continue a
        /// pasted batch, stay silent, or print an exit line.
        /// </summary>
        private void commandLink_Ready(object sender, ReadyEventArgs e)
        {

            InstrumentLink link = (InstrumentLink)sender;

            // Only one of these casts can succeed. A pasted batch stores a string array and a user
            // command stores a string; the null and object markers yield null for both.
            string[] linesInTag = link.Tag as string[];
            string commandInTag = link.Tag as string;

            // A successful batch step sends the next remaining line on the same path. An empty
            // remaining array ends the batch inside RunLines.
            if (!e.ExitCode.IsError && linesInTag != null)
            {
                RunLines(linesInTag);
                return;
            }

            // Prompt requests and utility commands succeed silently, because their Tag holds no
            // command text.
            if (string.IsNullOrWhiteSpace(commandInTag) && !e.ExitCode.IsError)
            {
                return;
            }

            // A failing batch step clears the pending-commands status. The remaining lines in Tag
            // are not run.
            if (linesInTag != null)
            {
                _statusMessage.Clear(StatusState.QueueRunning);
            }

            string cmdStatus;
            // The exit code pair 602, 13 is reported as an invalid command using the typed text.
            // Otherwise, the exit code is decoded from the list file when one is available, or
            // printed raw.
            if (e.ExitCode.Equals(602, 13))
            {
                cmdStatus = $"Error: \"{commandInTag}\" is not a valid command";
            }
            else if (_exitCodeListInfo.IsValid)
            {
                ExitCodeDecoder description = new ExitCodeDecoder(e.ExitCode, _exitCodeListInfo.FileName);
                cmdStatus = $"Exit: {description}";
            }
            else
            {
                cmdStatus = $"Exit: {e.ExitCode}";

            }

            Stopwatch st;
            // The elapsed time is appended only when Measure Run Times is on and a watch exists
            // for this link.
            if (Settings.Default.MeasureRunTimes && _commandRunTimes.TryGetValue(link, out st))
            {
                st.Stop();

                cmdStatus = cmdStatus + "      run time: " + st.Elapsed;

            }

       

            Output(cmdStatus);
        }

        void commandLink_Output(object sender, OutputEventArgs e)
        {
            Output(e.Text);
        }

		/// <summary>
		/// Wraps a typed line in the instrument shell command for this link, using invariant
		/// culture for the id. For example, LinkId 3 and "dir" give "shell -x -r3 dir".
		/// </summary>
		private string BuildTerminalShellCommandLine(InstrumentLink link, string commandLine)
		{
			return string.Format(CultureInfo.InvariantCulture, "shell -x -r{0} {1}", link.LinkId, commandLine);
		}

        /// <summary>
        /// Sends one line on an idle link. A blank line becomes a prompt echo. A utility command is
        /// sent as is and reported only on error. Any other line is echoed to the terminal and
        /// wrapped in the shell command line.
        /// </summary>
        internal void SendCommand(string commandLine, bool utilityCommand = false)
        {
            InstrumentLink commandLink = GetInstrumentLink();
            
            commandLink.Tag = COMMAND_NORMAL;

            StringBuilder sb = new StringBuilder();

            // The prompt is an echo of %S{...} placeholders, with the simulator drive included
            // only for simulators, ending with ">". The empty input line is still echoed, so the
            // prompt appears on a new terminal line.
            if (string.IsNullOrWhiteSpace(commandLine))
            {
                sb.Append("echo %S{InstrumentType} ");
                if (commandLink.ConnectionData.IsSimulator)
                {
                    sb.Append("%S{InfoSimulatorDrive}");
                }
                sb.Append("%S{InfoCurrentDir}>");
                commandLink.Tag = COMMAND_BLANKLINE;
                Output(commandLine);
            }
            else
            {
                // Utility commands are neither echoed nor wrapped, and their Tag marker keeps a
                // successful run out of the terminal.
                if (utilityCommand)
                {
                    sb.Append(commandLine);
                    commandLink.Tag = COMMAND_BLANKLINE;
                }
                else
                {
                    sb.Append(BuildTerminalShellCommandLine(commandLink, commandLine));
                    commandLink.Tag = commandLine;
                    Output(commandLine);
                }
            }

			
            // One stopwatch per link is created on first use and restarted for every command sent
            // through SendCommand.
            if (Settings.Default.MeasureRunTimes)
            {
                Stopwatch st;
                if (!_commandRunTimes.TryGetValue(commandLink, out st))
                {
                    st = new Stopwatch();
                    _commandRunTimes[commandLink] = st;
                }
                st.Restart(); 
            }

			commandLink.StartCommand(sb.ToString());
		}
        
        /// <summary>
        /// Handles a break request by killing one busy command. FindLast picks the busy link latest
        /// in the pool, that is, the most recently created busy link. Nothing happens while the
        /// connection is Offline or below.
        /// </summary>
        public void StopLastStartedCommand()
        {
            if (_connection.ConnectionData.State <= ConnectionState.Offline)
            {
                return;
            }

            int busyCount = _commandLinkList.Count(l => l.IsBusy);

            // With two busy links, the line reads "Break, press Ctrl+C again to terminate next
            // command"; with none, it reads "Break, nothing to stop".
            string additionalMessage = busyCount > 1 ? ", press Ctrl+C again to terminate next command" : "";

            if (busyCount == 0)
            {
                additionalMessage = ", nothing to stop";
            }

            _terminalEditor.AddOutputLineToTerminal("Break" + additionalMessage);
            _commandLinkList.FindLast(l=>l.IsBusy)?.KillCommand();
        }

        /// <summary>
        /// Kills every busy command link after printing "Break". It is ignored while the connection
        /// is Offline or below.
        /// </summary>
        public void StopRunningCommands()
        {
            if (_connection.ConnectionData.State <= ConnectionState.Offline)
            {
                return;
            }

            _terminalEditor.AddOutputLineToTerminal("Break");

            foreach (var commandLink in _commandLinkList)
            {
                if (commandLink.IsBusy)
                {
                    commandLink.KillCommand();
                }
            }
           
        }

        /// <summary>
        /// After the log dialog is confirmed, UpdateUI refreshes the log check mark and related
        /// items, and the settings are saved.
        /// </summary>
        private void logMenuItem_Click(object sender, System.EventArgs e)
        {
            try
            {
                LogDialogBox dialog = new LogDialogBox();

                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    UpdateUI();
                    SaveDefaultSettings();
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(this, exc.ToString());
            }
        }

        /// <summary>
        /// Asks for local files, then for the target directory. On the first use it connects the
        /// download queue, then queues each file for CurrentInstrumentDirectory. Cancelling either
        /// dialog queues nothing.
        /// </summary>
        private void SelectAndDownloadFiles()
        {
            try
            {
                var dialog = new OpenFileDialog();

                dialog.CheckFileExists = true;
                dialog.DereferenceLinks = true;
                dialog.Filter = "All Files (*.*)|*.*|Solrato files (*.seq;*.cmx)|*.seq;*.cmx";
                dialog.Multiselect = true;
                dialog.Title = "Download File(s) to Instrument";
                dialog.ValidateNames = true;
                dialog.RestoreDirectory = false;

                if (dialog.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                var directoryDialog = new SelectDownloadDirectoryDialogBox(this);
                if (directoryDialog.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }


                if (!_downloadQueue.IsConnected)
                {
                    InstrumentAddress address = InstrumentAddress;
                    _downloadQueue.Connect(address);
                }

                foreach (string file in dialog.FileNames)
                {
                    _downloadQueue.AddFile(file, this.CurrentInstrumentDirectory);
                }

            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.ToString());
            }
        }

        /// <summary>
        /// Saves the current settings, asks for an address, and opens a separate terminal for it
        /// through Terminal.Show. This form keeps its own connection.
        /// </summary>
        private void _connectMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                NewConnectionDialogBox dialog = new NewConnectionDialogBox(InstrumentAddress);

                SaveDefaultSettings();

                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    Terminal.Show(null, dialog.GetInstrumentAddress(), "Solrato Terminal");
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(this, exc.ToString());
            }
        }

        /// <summary>
        /// Opens the communication settings file in Notepad, offering first to generate it when it
        /// is missing or shorter than 10 bytes. After Notepad exits, the file is validated against
        /// the schema and the user may load it.
        /// </summary>
        private void _editCommunicationSettingsFileMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                string file = Solrato.InstrumentCommunication.Settings.Default.FileName;
                if (string.IsNullOrWhiteSpace(file))
                {
                    file = Solrato.InstrumentCommunication.Settings.DefaultFileName;
                }

                bool createFile = false;
                if (File.Exists(file))
                {
                    FileInfo fileInfo = new FileInfo(file);
                    // Files under 10 bytes are treated the same as missing ones.
                    if (fileInfo.Length < 10)
                    {
                        createFile = true; 
                    }
                }
                else
                {
                    createFile = true; 
                }

                if (createFile)
                {
                    DialogResult result = MessageBox.Show("The settings file was not found or does not seem to be valid. Do you want to generate a settings file?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (result == DialogResult.No)
                    {
                        return;
                    }

                    Solrato.InstrumentCommunication.Settings.Default.Serialize(file);
                }
                Process process = Utilities.StartNotepad(this, file);

                // Waiting for Notepad happens on a worker task. The continuation runs on the UI
                // thread, because it was scheduled from the current synchronization context, so
                // message boxes and dialogs are shown there.
                Task.Factory.StartNew(
                    () =>
                    {
                        process.WaitForExit();

                    }).ContinueWith(
                                        (t) =>
                                        {
                                            try
                                            {
                                                // Wait rethrows any failure of the waiting task, so
                                                // that failure is reported by the catch below.
                                                t.Wait();

                                                SettingsXmlValidator validator = new SettingsXmlValidator();
                                                string[] errors = null;

                                                if (validator.Validate(file, out errors))
                                                {                                                    
                                                    if (MessageBox.Show($"The \"{file}\" file is valid according to the XML schemas\n\nDo you want to load the settings?", "Settings", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                                                    {
                                                        Solrato.InstrumentCommunication.Settings.LoadSettings(file);
                                                    }
                                                }
                                                else
                                                {
                                                    var dialog = new ErrorListDialogBox();
                                                    dialog.Display("Validation", $"Validation failure for \"{file}\".\r\nNOTE: Elements must be in alphabetical order.", errors);
                                                }

                                            }
                                            catch (Exception exc)
                                            {
                                                MessageBox.Show(exc.ToString());
                                            }

                                        }, TaskScheduler.FromCurrentSynchronizationContext());
            }
            catch (Exception exc)
            {
                MessageBox.Show(this, exc.ToString());
            }
        }

        /// <summary>
        /// Asks where to save the communication settings schema, proposing a name derived from the
        /// settings file, then writes the schema and opens it in Notepad.
        /// </summary>
        private void _saveCommunicationSettingsSchemaFileMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog dialog = new SaveFileDialog();

                dialog.AddExtension = true;
                dialog.CheckPathExists = true;
                dialog.DefaultExt = ".xsd";

                if (string.IsNullOrWhiteSpace(_xsdFileName))
                {
                    _xsdFileName = Solrato.InstrumentCommunication.Settings.Default.FileName;
                    if (string.IsNullOrWhiteSpace(_xsdFileName))
                    {
                        _xsdFileName = Solrato.InstrumentCommunication.Settings.DefaultFileName;
                    }

                    // A trailing ".xml" is swapped for ".xsd"; other names just gain ".xsd". For
                    // example, "Comm.xml" becomes "Comm.xsd" and "settings" becomes
                    // "settings.xsd".
                    if (_xsdFileName.EndsWith(".xml", StringComparison.InvariantCultureIgnoreCase))
                    {
                        int n = _xsdFileName.LastIndexOf(".");
                        _xsdFileName = _xsdFileName.Substring(0, n);
                    }
                    _xsdFileName += ".xsd";
                }

                
                dialog.FileName = Path.GetFileName(_xsdFileName);
                dialog.Filter = "Schema files (*.xsd)|*.xsd|All files (*.*)|*.*";
                dialog.InitialDirectory = Path.GetDirectoryName(_xsdFileName);
                dialog.RestoreDirectory = true;
                dialog.Title = "Save Settings Schema";

                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    _xsdFileName = dialog.FileName;
                    Solrato.InstrumentCommunication.Settings.Default.SaveSettingsXSD(_xsdFileName);
                    Utilities.StartNotepad(this, _xsdFileName);
                }

                

            }
            catch (Exception exc)
            {
                MessageBox.Show(this, exc.ToString());
            }
        }

        private void _newFirmwarePackageMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                FirmwarePackageManagerDialogBox.New(this, this.InstrumentAddress);
            }
            catch (Exception exc)
            {
                MessageBox.Show(this, exc.Message);
            }
        }

        private void openFirmwarePackageMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                string fileName = Common.FirmwareOpenFileDialog(this);
                if (fileName == null)
                {
                    return;
                }
                FirmwarePackageManagerDialogBox.Open(this, fileName, this.InstrumentAddress);
            }
            catch (Exception exc)
            {
                MessageBox.Show(this, exc.Message);
            }
        }

        /// <summary>
        /// Starts a deployment on its own deployer. Yes runs the deployer's StartManualDeployment,
        /// No asks for a package file, and Cancel or a cancelled file dialog disposes the unused
        /// deployer.
        /// </summary>
        private void _deployFirmwareMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                InstrumentDeployer deployer = new InstrumentDeployer(true);
                deployer.Connect(this.InstrumentAddress);

                DialogResult result = MessageBox.Show(this, 
                    "Select [Yes] to perform a default deployment, using the current settings from the settings file." + "\r\n" +
                    "Select [No] to manually select the firmware package file to deploy.", 
                    "Deploy Firmware", 
                    MessageBoxButtons.YesNoCancel, 
                    MessageBoxIcon.Question);

                if (result == DialogResult.Cancel)
                {
                    deployer.Dispose();
                    return;
                }

                // Handlers are attached before either start call. The Ready handler disposes this
                // deployer when it finishes.
                deployer.DeploymentReady += new EventHandler<DeploymentReadyEventArgs>(theDeployer_DeploymentReady);
                deployer.DeploymentWarning += new EventHandler<DeploymentWarningEventArgs>(theDeployer_DeploymentWarning);

                if (result == DialogResult.Yes)
                {
                    deployer.StartManualDeployment();
                    return;                    
                }

                

                if (result == DialogResult.No)
                {
                    var findDialog = new OpenFileDialog();

                    findDialog.AddExtension = true;
                    findDialog.CheckFileExists = true;
                    findDialog.DefaultExt = "fwp";
                    findDialog.Filter = "Firmware package files(*.fwp)|*.fwp|All files(*.*)|*.*";
                    findDialog.Title = "Select firmware package to deploy";

                    if (findDialog.ShowDialog(this) != DialogResult.OK)
                    {
                        deployer.Dispose();
                        return;
                    }

                    deployer.StartDeployFirmwarePackage(findDialog.FileName);
                }
                
            }
            catch (Exception exc)
            {
                MessageBox.Show(this, exc.Message);
            }
        }

        /// <summary>
        /// The user's OK or Cancel is written back into the event arguments through IgnoreWarning.
        /// </summary>
        private void theDeployer_DeploymentWarning(object sender, DeploymentWarningEventArgs e)
        {
            try
            {
                StringBuilder messageBuilder = new StringBuilder(e.Message);
                messageBuilder.Append("\r\n\r\n");
                messageBuilder.Append("Select [OK] to go ahead anyway, ignoring the warning." + "\r\n");
                messageBuilder.Append("Select [Cancel] to cancel the deployment.");

                if (MessageBox.Show(this, messageBuilder.ToString(), "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
                {
                    e.IgnoreWarning = true;
                }
                else
                {
                    e.IgnoreWarning = false;
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(this, exc.Message);
            }
        }

        /// <summary>
        /// Reports the result and then disposes the deployer that raised the event.
        /// </summary>
        private void theDeployer_DeploymentReady(object sender, DeploymentReadyEventArgs e)
        {
            try
            {
                if (e.Successful)
                {
                    MessageBox.Show("The deployment was successfully completed", "Deployment");
                }
                else
                {
                    StringBuilder messageBuilder = new StringBuilder("Deployment Failure" + "\r\n");
                    messageBuilder.Append(e.ErrorMessage);
                    messageBuilder.Append("\r\n");
                    messageBuilder.AppendFormat("Exit Code: {0}", e.ExitCode);

                    MessageBox.Show(this, messageBuilder.ToString(), "Deployment", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                ((InstrumentDeployer)sender).Dispose();
            }
            catch (Exception exc)
            {
                MessageBox.Show(this, exc.Message);
            }
        }

        private void _downloadMenuItem_Click(object sender, EventArgs e)
        {
            SelectAndDownloadFiles();
        }

        /// <summary>
        /// Connects the upload queue on first use and hands it to the upload dialog.
        /// </summary>
        private void _uploadMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (!_uploadQueue.IsConnected)
                {
                    InstrumentAddress address = InstrumentAddress;
                    _uploadQueue.Connect(address);
                }

                FileUploadDialogBox dialog = new FileUploadDialogBox(this, _uploadQueue);
                dialog.ShowDialog(this);
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.ToString());
            }
        }

        /// <summary>
        /// Persists the recent-command list together with any other changed application settings.
        /// </summary>
        private void SaveDefaultSettings()
        {
            Settings.Default.RecentCommands = _terminalEditor.GetRecentCommands();
            Settings.Default.Save();
        }

        private void logInputOuputMenuItem_Click(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Saves settings and deletes the temp error file. The inner try blocks let a failed save
        /// still allow the delete, and a failed delete does not stop closing.
        /// </summary>
        private void TerminalForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                                
                try
                {
                    this.SaveDefaultSettings();
                }
                catch (Exception)
                {
                    
                }

                if (!string.IsNullOrWhiteSpace(_connectionErrorMessageFile))
                {
                    try
                    {
                        File.Delete(_connectionErrorMessageFile);
                    }
                    catch (Exception)
                    {
                    }
                }

            }
            catch (Exception exc)
            {
                MessageBox.Show(this, exc.ToString());
            }
            
        }

        private void clearMenuItem_Click(object sender, System.EventArgs e)
        {
            _terminalEditor.Clear();
        }
        
        private void connectionPreferencesToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            try
            {              
                SettingsEditorDialogBox dialog = new SettingsEditorDialogBox();
                dialog.Icon = this.Icon;
                
                dialog.ShowDialog(this);                
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
        }

        /// <summary>
        /// Toggles whether the shared connection is enabled. Disabling while online first needs an
        /// OK on a warning whose default button is Cancel.
        /// </summary>
        private void _disableConnectionMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (IsOnline)
                {
                    var res = MessageBox.Show(this,
                        "Disable connection makes it possible for other applications to take control over the instrument.\n\nWARNING!\nAre you sure you want terminate any ongoing runs and/or instrument activities?",
                        "WARNING",
                        MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);

                    if (res!= DialogResult.OK)
                    {
                        return;
                    }
                }

              

                // With no connection the previous state counts as enabled, so the call disables
                // it. The check mark is refreshed by UpdateStatusUI.
                var prevState = _connection?.Enabled ?? true;

                InstrumentCommunicationManager.Instance.EnableConnection(InstrumentAddress, !prevState);
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }

        }

        private void _takeSnapshotMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                _currentSnapshot = new Snapshot(_terminalEditor.Text);
                _currentSnapshot.OpenInNotepad(this);
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
        }

        /// <summary>
        /// Ctrl+C copies when text is selected. Without a selection, the same shortcut acts as a
        /// break for the latest busy command.
        /// </summary>
        private void _copyMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (_terminalEditor.HasSelectedText)
                {
                    _terminalEditor.Copy();
                    return;
                }

                this.StopLastStartedCommand();

            }
            catch(Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
            
        }

        /// <summary>
        /// Pastes clipboard text. Multi-line text can instead be run line by line after the user
        /// confirms a preview.
        /// </summary>
        private void _pasteMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (Clipboard.ContainsText())
                {
                    var clipboardText = Clipboard.GetText();
                    clipboardText = clipboardText.Replace ("\r\n", "\n");
                    clipboardText = clipboardText.Replace("\r", "\n");

                    // Line endings are normalised first. A trailing newline yields an extra empty
                    // element, so "dir\r\n" splits into ["dir", ""], has length 2 and triggers the
                    // prompt, while a bare "dir" is pasted directly.
                    var lines = clipboardText.Split('\n');
                    if (lines.Length > 1)
                    {
                        // The preview lists up to ten non-comment lines. "..." is added when the
                        // raw line count, comments included, exceeds ten. Answering No pastes the
                        // text instead.
                        var summary = lines.Where(l => !IsCommentOrEmpty(l)).Take(10).ToList();
                        if (lines.Length > 10)
                        {
                            summary.Add("...");
                        }

                        var res = MessageBox.Show(this, "Do you want to run this:\r\n\r\n" + string.Join(Environment.NewLine, summary), "Run Pasted Lines", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                        if (res == DialogResult.Cancel)
                        {
                            return;
                        }

                        if (res == DialogResult.Yes)
                        {
                            RunLines(lines);
                            return;
                        }


                    }

                    _terminalEditor.PasteText(clipboardText);

                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
        }

        /// <summary>
        /// A line counts as a comment only when ";" or "!" is its very first character; for
        /// example, " ;x" is not one. RunLines trims lines before calling this.
        /// </summary>
        private bool IsCommentOrEmpty(string commandLine)
        {
            if (string.IsNullOrWhiteSpace(commandLine))
            {
                return true;
            }

            if (commandLine.StartsWith(";", StringComparison.Ordinal))
            {
                return true;
            }

            if (commandLine.StartsWith("!", StringComparison.Ordinal))
            {
                return true;
            }

            return false ;
        }

        /// <summary>
        /// Takes lines off the front of the batch, echoing each one and showing how many remain,
        /// until it reaches a real command. That command is added to the recent list and started on
        /// an idle link with the rest of the batch in Tag. An empty batch clears the status.
        /// </summary>
        private void RunLines(string[] lines)
        {
            string commandLine = "";
            do
            {
                if (lines.Length == 0)
                {
                    _statusMessage.Clear(StatusState.QueueRunning);
                    return;
                }
                // Example: for ["; note", "ver", ""], "; note" is echoed with 2 pending and
                // skipped, then "ver" is echoed with 1 pending and sent. When it succeeds, [""]
                // comes back, is skipped, and the batch ends.
                commandLine = lines[0].Trim();
                lines = lines.Skip(1).ToArray();

                this.Output(commandLine);
                _statusMessage.Display(StatusState.QueueRunning, string.Format(CultureInfo.InvariantCulture, "Pending commands: {0}", lines.Length), string.Join(Environment.NewLine,lines));
                _statusMessage.SetForeColor(StatusState.QueueRunning, Color.Chocolate);

            } while (IsCommentOrEmpty(commandLine));

            
            _terminalEditor.RecentCommands.AddCommand(commandLine);
            InstrumentLink commandLink = GetInstrumentLink();

            string instrumentCommandTerminalLine = BuildTerminalShellCommandLine(commandLink, commandLine);

            // The remaining lines travel with the link, so commandLink_Ready can continue the
            // batch when this command succeeds.
            commandLink.Tag = lines;
            commandLink.StartCommand(instrumentCommandTerminalLine);
        }


        /// <summary>
        /// Toggles capture. Stopping only clears the flag. Starting asks for a file, recreates it,
        /// remembers its folder for later dialogs, and turns capture on. The "..." suffix on the
        /// menu text is present only while capture is off.
        /// </summary>
        private void _captureOutputMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (_captureOutput)
                {
                    _captureOutput = false;
                    if (!_captureOutputMenuItem.Text.EndsWith("..."))
                    {
                        _captureOutputMenuItem.Text = _captureOutputMenuItem.Text + "...";
                    }
                }
                else
                {
                    var dialog = new SaveFileDialog();

                    dialog.AddExtension = true;
                    dialog.CheckPathExists = true;
                    dialog.DefaultExt = ".txt";
                    dialog.FileName = _captureFileName;
                    dialog.Filter = "Text files (*.txt)|*.txt|All files (*.*)|*.*";
                    dialog.InitialDirectory = Terminal.CaptureOutputDirectory;
                    dialog.RestoreDirectory = true;
                    dialog.Title = "Capture Output";

                    if (dialog.ShowDialog(this) == DialogResult.OK)
                    {
                        _captureFileName = dialog.FileName;

                        // Creating the file truncates any earlier content. The two bytes written
                        // are the UTF-16 little-endian byte-order mark, which matches the
                        // Encoding.Unicode writes in CaptureOutput.
                        using (FileStream fileStream = System.IO.File.Create(_captureFileName))
                        {
                            using (BinaryWriter binWriter = new BinaryWriter(fileStream))
                            {
                                binWriter.Write((byte) 0xFF);
                                binWriter.Write((byte) 0xFE);
                            }
                        }

                        Terminal.CaptureOutputDirectory = Path.GetDirectoryName(dialog.FileName);
                        _captureOutput = true;

                        if (_captureOutputMenuItem.Text.EndsWith("..."))
                        {
                            _captureOutputMenuItem.Text = _captureOutputMenuItem.Text.Substring(0, _captureOutputMenuItem.Text.Length - 3);
                        }
                    }
                }

                _captureOutputMenuItem.Checked = _captureOutput;
            }

            catch(Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
        }

        /// <summary>
        /// Copy needs a selection and Paste needs clipboard text. This is checked each time the
        /// Edit menu opens.
        /// </summary>
        private void editPopupMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            try
            {
                _copyMenuItem.Enabled = _terminalEditor.HasSelectedText;
                _pasteMenuItem.Enabled = Clipboard.ContainsText();
            }
            catch
            {
            }
        }

        private void _viewPopupMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            try
            {
                // The TIFF item is disabled while its modeless dialog is on screen.
                GetTIFFImageMenuItem.Enabled = _getTiffImageDialogBox == null || !_getTiffImageDialogBox.Visible;
                UpdateUI();
            }
            catch
            {
            }
        }

        /// <summary>
        /// The Stop Commands item and its separator appear only while some command link is busy.
        /// </summary>
        private void _toolsPopupMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            try
            {
                bool busy = IsAnyCommandRunning();

                _stopCommandsSeparatorMenuItem.Visible = busy;
                _stopCommandsMenuItem.Visible = busy;

            }
            catch
            {
            }
        }

        private void _debugPopupMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            try
            {
                _belvitraComDebugMenuItem.Visible = _isBelvitraComSupported;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Starts one upload-and-display of an instrument file, optionally produced by instrument
        /// commands first. For example, the status view passes a shell status command and the
        /// %temp%\status.log path it names. It is refused when not online or when the previous one
        /// is still busy.
        /// </summary>
        private void UploadAndDisplay(string instrumentCommands, string instrumentFile)
        {
            try
            {
                if (_connectionStateMonitor.ConnectionState < ConnectionState.Initiating)
                {
                    MessageBox.Show("Instrument is not online");
                    return;
                }

                if (_uploadSnapshot != null && _uploadSnapshot.IsBusy)
                {
                    MessageBox.Show("Busy uploading stuff from the instrument");
                    return;
                }

                _uploadSnapshot = new Snapshot(InstrumentAddress, instrumentCommands, instrumentFile);
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
        }

        /// <summary>
        /// Runs on a worker thread. It uses an address-bound finder when online and a parameterless
        /// one otherwise. A missing list or any exception is turned into an error-message info, so
        /// the task itself never faults.
        /// </summary>
        private ExitCodeListInfo FindInstrumentExitCodeFileNameOrError()
        {
            try
            {
                InstrumentExitCodeListFinder finder;
                if (_connectionStateMonitor != null && _connectionStateMonitor.ConnectionState >= ConnectionState.Initiating)
                {
                    finder = new InstrumentExitCodeListFinder(InstrumentAddress);
                }
                else
                {
                    finder = new InstrumentExitCodeListFinder();
                }

                if (finder.ExitCodeListInfo == null)
                {
                    return ExitCodeListInfo.CreateErrorMessage("Cannot find \"InstrumentExitCodeList.txt\"");
                }

                return finder.ExitCodeListInfo;
            }
            catch (Exception exc)
            {
                return ExitCodeListInfo.CreateErrorMessage(exc.Message);
            }

        }

        /// <summary>
        /// Runs on the UI thread. Only a valid result is copied into the given info object,
        /// followed by UpdateUI, so a result that only carries an error leaves the object as it
        /// was.
        /// </summary>
        private void FinalizeCollectedInstrumentExitCodeInfo(ExitCodeListInfo infoToBeUpdated,Task<ExitCodeListInfo> t)
        {

            try
            {
                if (!t.Result.IsValid)
                {
                    return;
                }
                infoToBeUpdated.FillInfoFrom(t.Result);

                UpdateUI();


            }
            catch (Exception exc)
            {
                infoToBeUpdated.SetErrorMessage(exc.Message);
            }
        }
        

        /// <summary>
        /// Must be called on the UI thread, because FromCurrentSynchronizationContext needs that
        /// thread's context to run the finalising continuation there.
        /// </summary>
        private void StartInstrumentExitCodeListFinderDeamon(ExitCodeListInfo infoToBeUpdated)
        {
            Task<ExitCodeListInfo>.Factory.StartNew(() => FindInstrumentExitCodeFileNameOrError()).
                                                ContinueWith(t => FinalizeCollectedInstrumentExitCodeInfo(infoToBeUpdated, t),
                                                             TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Opens the exit-code description dialog seeded with the selected or console text. If only
        /// an error is known, the error is shown first and the dialog opens without a list. A
        /// non-null info returned by the dialog replaces the current one.
        /// </summary>
        private void _instrumentExitCodeDescriptionMenuItem_Click(object sender, EventArgs e)
        {

            var localInfo = _exitCodeListInfo;
            try
            {
                if (_exitCodeListInfo.IsValid)
                {
                    localInfo = FindExitCodeDescriptionDialog.ShowDialog(this, _exitCodeListInfo, _terminalEditor.GetConsoleTextOrHighlight());
                }
                else if (_exitCodeListInfo.IsErrorMessage)
                {
                    MessageBox.Show(this, _exitCodeListInfo.ErrorMessage, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    localInfo = FindExitCodeDescriptionDialog.ShowDialog(this, null, _terminalEditor.GetConsoleTextOrHighlight());
                }
            }
            finally
            {
                if (localInfo != null)
                {
                    _exitCodeListInfo = localInfo;
                }
               
            }


        }

        /// <summary>
        /// Opens the exit-code list in Notepad when it is known. Otherwise it shows the error and
        /// lets the description dialog supply a replacement info.
        /// </summary>
        private void _instrumentExitCodeListMenuItem_Click(object sender, EventArgs e)
        {
            var localInfo = _exitCodeListInfo;
            if (localInfo.IsValid)
            {
                Utilities.StartNotepad(this, localInfo.FileName);
                return;
            }
            if (_exitCodeListInfo.IsErrorMessage)
            {
                MessageBox.Show(this, _exitCodeListInfo.ErrorMessage);
                localInfo = FindExitCodeDescriptionDialog.ShowDialog(this, null, _terminalEditor.GetConsoleTextOrHighlight()); 

                if (localInfo != null)
                {
                    _exitCodeListInfo = localInfo; 
                }

            }
        }

        /// <summary>
        /// The boot and error logs are fetched directly from their instrument paths, with no
        /// command run first.
        /// </summary>
        private void _viewBootLogMenuItem_Click(object sender, EventArgs e)
        {
            UploadAndDisplay("", @"%log%\boot.log");
        }

        private void _viewErrorLogMenuItem_Click(object sender, EventArgs e)
        {
            UploadAndDisplay("", @"%Flash%\error.log");
        }

        private void _viewStatusMenuItem_Click(object sender, EventArgs e)
        {
            UploadAndDisplay(@"Shell status>-%temp%\status.log", @"%temp%\status.log");
        }

        /// <summary>
        /// The setup dialog returns the items to plot and the sampling interval in ms. Null means
        /// the user cancelled.
        /// </summary>
        private void _viewStatusPlotMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                int msInterval;
                var items = SetupStatusPlotForm.DoModal(this, InstrumentAddress, out msInterval);
                if (items == null) return;

                
                StatusPlotForm.ShowStatusPlot(this, InstrumentAddress, items, msInterval);
            }
            catch (Exception exc)
            {
                MessageBox.Show(this, exc.Message);
            }
        }

        /// <summary>
        /// An empty object list from the setup dialog means the user cancelled.
        /// </summary>
        private void _viewDipsSensorgramsOrCurvesMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                string objectList = SetupCurvesDialogBox.DoModal(this);
                if (string.IsNullOrWhiteSpace(objectList))
                {
                    return;
                }

                
                CurvesPlotForm.ShowCurvePlot(this, InstrumentAddress, objectList);
            }
            catch (Exception exc)
            {
                MessageBox.Show(this, exc.Message);
            }
        }

        /// <summary>
        /// Queries the simulator root directory on a short-lived link on a worker task, then opens
        /// Explorer on it from the UI thread. The failure text and the directory are passed between
        /// the two steps through captured locals.
        /// </summary>
        private void _viewSimulatorRootDirectoryMenu_Click(object sender, EventArgs e)
        {
            string failureMessage = null;
            string rootDirectory = null;

            Task.Factory.StartNew(() =>
                                      {
                                          try
                                          {
                                              using (InstrumentLink link = new InstrumentLink(false))
                                              {

                                                  // Waits up to 1,000 ms for the link to come online,
                                                  // then allows 3,000 ms for the status query.
                                                  link.ConnectAndWaitUntilOnline(InstrumentAddress, 1000);
                                                  ExitCode exitCode;
                                                  string response;
                                                  if (link.TryRunCommand("Status InfoSimulatorRootDir", 3000, out exitCode, out response))
                                                  {
                                                      // The value is everything after the first "=". For
                                                      // example, "InfoSimulatorRootDir=C:\Sim" gives
                                                      // "C:\Sim". A reply with no "=" is reported as
                                                      // invalid data.
                                                      int n = response.IndexOf('=');
                                                      if (n != -1)
                                                      {
                                                          rootDirectory = response.Substring(n + 1);
                                                      }
                                                      else
                                                      {
                                                          failureMessage = "Invalid data: " + response;
                                                      }
                                                  }
                                                  else
                                                  {
                                                      failureMessage = exitCode.ToString();
                                                  }
                                              }
                                          }
                                          catch (Exception exc)
                                          {
                                              failureMessage = exc.Message;
                                          }
                                      }).ContinueWith((fetcher) =>
                                                          {
                                                              try
                                                              {
                                                                  if (!string.IsNullOrWhiteSpace(failureMessage))
                                                                  {
                                                                      MessageBox.Show(this, failureMessage);
                                                                  }

                                                                  using (Process p = new Process())
                                                                  {
                                                                      p.StartInfo.FileName = "Explorer";
                                                                      p.StartInfo.Arguments = rootDirectory;
                                                                      p.StartInfo.UseShellExecute = true;
                                                                      p.Start();
                                                                  }
                                                              }
                                                              catch
                                                              {
                                                              }
                                                          }
                , TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// A single modeless TIFF dialog is kept. It is created again only after it has been
        /// disposed, and shown only when it is not already visible.
        /// </summary>
        private GetTiffImageDialogBox _getTiffImageDialogBox;
        private void GetTIFFImageMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (_getTiffImageDialogBox == null || _getTiffImageDialogBox.IsDisposed)
                {
                    _getTiffImageDialogBox = new GetTiffImageDialogBox(InstrumentAddress);
                }
                if (!_getTiffImageDialogBox.Visible)
                {
                    _getTiffImageDialogBox.Show(this);
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(this, exc.ToString());
            }   
        }

        /// <summary>
        /// Each debug-log item opens the same log-handler dialog with a title, a description, a
        /// name and the instrument log path. The Pause, Usage Alert and Detector entries use %log%
        /// paths, and the others use \log\ paths.
        /// </summary>
        private void _commandLogMenuItem_Click(object sender, EventArgs e)
        {
            DebugLogHandlerDialogBox.DisplayDialog(this, "Command Log", "Logs the start and exit of all commands in the instrument. Command lines, exit codes and command duration will be logged.",
                                                   "CommandLog", @"\log\CM.log", InstrumentAddress);
        }

        private void debugLogMenuItem_Click(object sender, EventArgs e)
        {
            string desc = "The generic debug log is used for temporary trouble shooting with specially compiled versions of the instrument software. " +
                "The log is accessed as System::debugLog from the instrument code.";

            DebugLogHandlerDialogBox.DisplayDialog(this, "Debug Log", desc,
                                                   "DebugLog", @"\log\Debug.log", InstrumentAddress);
        }

        private void _viewDeploymentLogMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                string file = _deploymentMonitor.DeploymentLogFileName;
                if (string.IsNullOrWhiteSpace(file))
                {
                    return;
                }

                Utilities.StartNotepad(this, file);
            }
            catch (Exception exc)
            {
                MessageBox.Show(this, exc.ToString());
            }
        }

        private void _viewCommunicationLogMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                string file = Solrato.InstrumentCommunication.Settings.Default.Debug.Output.ToFileName;
                if (!File.Exists(file))
                {
                    MessageBox.Show(this, string.Format(CultureInfo.CurrentCulture, "Log file \"{0}\" not found", file));
                    return;
                }

                Utilities.StartNotepad(this, file);
            }
            catch (Exception exc)
            {
                MessageBox.Show(this, exc.ToString());
            }
        }

        private void _serverLogMenuItem_Click(object sender, EventArgs e)
        {
			DebugLogHandlerDialogBox.DisplayDialog(this, "Server Log", "Logs the start and exit of server commands and all server requests.",
												   "ServerLog", @"\log\SRV.log", InstrumentAddress);
		}


        private void _usbMasterLogMenuItem_Click(object sender, EventArgs e)
        {
			DebugLogHandlerDialogBox.DisplayDialog(this, "USBMaster Log", "Logs the USBMaster communication activity.",
												   "USBMasterLog", @"\log\USB.log", InstrumentAddress);
		}

        private void _socketMasterLogMenuItem_Click(object sender, EventArgs e)
        {
			DebugLogHandlerDialogBox.DisplayDialog(this, "SocketMaster Log", "Logs the SocketMaster (network) communication activity.",
												   "SocketMasterLog", @"\log\Socket.log", InstrumentAddress);
		}
		
		private void _serialMasterLogMenuItem_Click(object sender, EventArgs e)
		{
			DebugLogHandlerDialogBox.DisplayDialog(this, "SerialMaster Log", "Logs the SerialMaster (serial/RS232) communication activity.",
												   "SerialMasterLog", @"\log\Serial.log", InstrumentAddress);
		}

        private void _FPGALogMenuItem_Click(object sender, EventArgs e)
        {
            DebugLogHandlerDialogBox.DisplayDialog(this, "FPGA Log", "Logs the FPGA communication activity.",
                                                   "FPGALog", @"\log\FPGA.log", InstrumentAddress);
        }

        private void _expressionEvaluatorLogMenuItem_Click(object sender, EventArgs e)
        {
			DebugLogHandlerDialogBox.DisplayDialog(this, "Expression Evaluator Log", "Logs the Expression Evaluator calculations.",
												   "EELog", @"\log\EE.log", InstrumentAddress);
        }
        
        private void protocolLogMenuItem_Click(object sender, EventArgs e)
        {
            DebugLogHandlerDialogBox.DisplayDialog(this, "Protocol Log", "Logs deviations between the estimated & actual command times.",
                                                   "ProtocolLog", @"\log\Protocol.log", InstrumentAddress);
        }
        
        private void westernBlotLogMenuItem_Click(object sender, EventArgs e)
        {
            DebugLogHandlerDialogBox.DisplayDialog(this, "Western Blot Log", "Logs western blot unit communication activity.",
                                                   "WBLog", @"\log\WB.log", InstrumentAddress);
        }


        private void _pauseLogMenuItem_Click(object sender, EventArgs e)
        {
            DebugLogHandlerDialogBox.DisplayDialog(this, "Pause Log", "Logs the pause functionality.",
                                                   "PauseLog", @"%log%Pause.log", InstrumentAddress);
        }

        private void _usageAlertsLogMenuItem_Click(object sender, EventArgs e)
        {
            DebugLogHandlerDialogBox.DisplayDialog(this, "Usage Alert Log", "Logs the usage alert (UsageShedule.ini) calculations.",
                                                   "UsageAlertLog", @"%log%UsageAlert.log", InstrumentAddress);
        }

        private void _detectorLogMenuItem_Click(object sender, EventArgs e)
        {
            DebugLogHandlerDialogBox.DisplayDialog(this, "Detector Log", "Logs the detector activity.",
                                                   "DetectorLog", @"%log%Detector.log", InstrumentAddress);
        }

        /// <summary>
        /// Opens the instrument configuration editor modally, with this form's icon.
        /// </summary>
        private void _editInstrumentConfigurationMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                EditConfigFileDialogBox dialog = new EditConfigFileDialogBox(InstrumentAddress);
                dialog.Icon = this.Icon;
                dialog.ShowDialog(this);
            }
            catch (Exception exc)
            {
                MessageBox.Show(this, exc.Message);
            }
        }

        private void _aboutMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                AboutDialogBox dialog = new AboutDialogBox();
                dialog.ShowDialog(this);
            }
            catch (Exception exc)
            {
                MessageBox.Show(this, exc.Message);
            }
        }

        /// <summary>
        /// The startup exit codes are requested as a utility command, so the command line is not
        /// echoed and a successful run is not reported.
        /// </summary>
        private void _startupErrorsStatusLabel_Click(object sender, EventArgs e)
        {
            try
            {
                SendCommand("Status StartupExitCodes", true);
            }
            catch (Exception exc)
            {
                MessageBox.Show(this, exc.Message);
            }
        }

		/// <summary>
		/// Help text is fetched with the same command-then-upload path as the status view.
		/// </summary>
		private void _instrumentPlatformHelpMenuItem_Click(object sender, EventArgs e)
		{
			UploadAndDisplay(@"Shell Help all>-%temp%\help.txt", @"%temp%\help.txt");
		}

        /// <summary>
        /// Finds the first "year-month-day;hour:minute:second" group anywhere in the output. The
        /// year has four digits and the other fields one or two. A match with an impossible value,
        /// such as month 13, makes the DateTime constructor throw, and false is returned. On false,
        /// the out value holds the current PC time.
        /// </summary>
        private bool TryParseInstrumentTimestamp(string output, out DateTime timestamp)
        {
            timestamp = DateTime.Now;
            Regex rx = new Regex(@"(\d{4})-(\d\d?)-(\d\d?);(\d\d?):(\d\d?):(\d\d?)", RegexOptions.IgnoreCase | RegexOptions.Singleline);

            var match = rx.Match(output);
            if (!match.Success)
            {
                return false;
            }
            var m=match.Groups;
             

            try
            {
                int year = int.Parse(m[1].Value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo);
                int month = int.Parse(m[2].Value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo);
                int day = int.Parse(m[3].Value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo);
                int hour = int.Parse(m[4].Value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo);
                int minute = int.Parse(m[5].Value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo);
                int second = int.Parse(m[6].Value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo);
                timestamp = new DateTime(year, month, day, hour, minute, second);
                return true;

            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Reads the instrument clock with "datetime" and compares it with the PC time taken just
        /// before the call. The verdict is echoed into the terminal. The item is disabled while the
        /// check runs and re-enabled only if still online.
        /// </summary>
        private async void _checkInstrumentTimeMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                _checkInstrumentTimeMenuItem.Enabled = false;
                InstrumentBackgroundRun checkDateTimeCommand = new InstrumentBackgroundRun(InstrumentAddress, true,
                    System.Windows.Threading.Dispatcher.CurrentDispatcher);
                
                var pcTimestamp = DateTime.Now;

                var result = await checkDateTimeCommand.StartAsync("datetime");
                if (!result.IsSuccessful)
                {
                    if (!result.ExitCode.IsConnectionLost)
                    {
                        MessageBox.Show(result.ExitCode.ToString());
                    }

                    return;
                }


                DateTime instrumentTimestamp = pcTimestamp;
                if (!TryParseInstrumentTimestamp(result.Output, out instrumentTimestamp))
                {
                    MessageBox.Show("Invalid timetamp from instrument: " + result.Output);
                    return;
                }


                // The seconds are floored when the instrument is ahead and ceiled when it lags.
                // For example, a difference of 5.4 s gives "5 seconds ahead", and -3.7 s gives
                // Ceiling = -3, printed as "lagging 3 seconds behind". Differences within 2 s
                // either way keep the earlier message.
                var diff = instrumentTimestamp.Subtract(pcTimestamp);

                string message = "Time is correctly synchronized";

                if (diff > TimeSpan.FromHours(1) || diff < -TimeSpan.FromHours(1))
                {
                    message = "Time has not been set";
                }

                if (diff > TimeSpan.FromSeconds(2))
                {
                    message = $"Instrument is {Math.Floor(diff.TotalSeconds)} seconds ahead in time";
                }

                if (diff < -TimeSpan.FromSeconds(2))
                {
                    message = $"Instrument is lagging {Math.Abs(Math.Ceiling(diff.TotalSeconds))} seconds behind";
                }

                SendCommand(string.Format(CultureInfo.InvariantCulture, "echo \"{0}\"", message), utilityCommand: true);

            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
            finally
            {
                _checkInstrumentTimeMenuItem.Enabled = IsOnline;
            }
        }

        /// <summary>
        /// Sets the instrument clock to the PC time, echoes a confirmation into the terminal, and
        /// disables the item until done.
        /// </summary>
        private async void _synchronizeInstrumentTimeMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                _synchronizeInstrumentTimeMenuItem.Enabled = false;

                InstrumentBackgroundRun setDateTimeCommand = new InstrumentBackgroundRun(InstrumentAddress, true,
                                    System.Windows.Threading.Dispatcher.CurrentDispatcher);
                
                DateTime pcTimestamp = DateTime.Now;
                // The command uses the layout TryParseInstrumentTimestamp accepts, zero-padded
                // with invariant culture. For example, hour 9 is written as "09".
                string timestampCommand = string.Format(CultureInfo.InvariantCulture, @"datetime -n{0:D4}-{1:D2}-{2:D2};{3:D2}:{4:D2}:{5:D2}",
                    pcTimestamp.Year, pcTimestamp.Month, pcTimestamp.Day,
                    pcTimestamp.Hour, pcTimestamp.Minute, pcTimestamp.Second);

                var result = await setDateTimeCommand.StartAsync(timestampCommand);
                if (!result.IsSuccessful)
                {
                    MessageBox.Show(result.ExitCode.ToString());
                    return;
                }

                SendCommand(@"echo ""Synchronize instrument time""", utilityCommand: true);

            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
            finally
            {
                _synchronizeInstrumentTimeMenuItem.Enabled = IsOnline;
            }
        }

        /// <summary>
        /// Starts a simulator from a chosen firmware package, disposing any previous simulator
        /// first. Exited is hooked before starting, so an immediate exit is still seen. If an
        /// exception occurs, the simulator is disposed and cleared.
        /// </summary>
        private void _startSimulatorMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                string fileName = Common.FirmwareOpenFileDialog(this);
                if (fileName == null)
                {
                    return;
                }

                if (_simulator != null)
                {
                    _simulator.Dispose();
                }

                _simulator = new InstrumentSimulator();
                _simulator.Exited += _simulator_Exited;

                _simulator.StartSimulator(fileName, "");


                UpdateUI();


            }
            catch (Exception exc)
            {

                MessageBox.Show(this, exc.ToString());
                try
                {
                    _simulator.Dispose();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ex.ToString());
                }
                finally
                {
                    _simulator = null;
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread through Invoke. It reports any exception the simulator kept,
        /// disposes it, clears the field, and swaps the Start and Stop items.
        /// </summary>
        private void _simulator_Exited(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new ExitedDeligate(_simulator_Exited), new object[] { sender, e });
                return;
            }

            try
            {

                if (_simulator != null)
                {
                    if (_simulator.PendingException != null)
                    {
                        MessageBox.Show(this, _simulator.PendingException.ToString());
                    }

                    _simulator.Dispose();
                    _simulator = null;

                    UpdateUI();
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(this, exc.ToString());
            }
        }

        /// <summary>
        /// Stops and disposes the running simulator. Even if that fails, the field is cleared so
        /// the Start item comes back.
        /// </summary>
        private void _stopSimulatorMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (_simulator != null)
                {
                    _simulator.StopSimulator();
                    _simulator.Dispose();
                    _simulator = null;

                    UpdateUI();
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(this, exc.ToString());

                _simulator = null;
                UpdateUI();
            }
        }

        /// <summary>
        /// Asks for one .ini configuration file, starting in the last folder used, and remembers
        /// the chosen folder in the settings. It returns the loaded file, or null if the dialog was
        /// cancelled.
        /// </summary>
        private ConfigFile AskForConfigFile(string positionText)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            if (!string.IsNullOrWhiteSpace(Settings.Default.ConfigFileDirectory))
            {
                openFileDialog.InitialDirectory = Settings.Default.ConfigFileDirectory;
            }
            
            openFileDialog.AddExtension = true;
            openFileDialog.CheckFileExists = true;
            openFileDialog.DefaultExt = "ini";
            openFileDialog.Filter = "Config files(*.ini)|*.ini|All files(*.*)|*.*";
            openFileDialog.Title = $"Open {positionText} Configuration File";

            if (openFileDialog.ShowDialog(this) != DialogResult.OK)
            {
                return null;
            }

            Settings.Default.ConfigFileDirectory = Path.GetDirectoryName(openFileDialog.FileName);
            Settings.Default.Save();

            ConfigFile file = new ConfigFile();
            file.Load(openFileDialog.FileName);

            return file;
        }

        /// <summary>
        /// False while the connection is Offline or below, even if links still report busy.
        /// </summary>
        private bool IsAnyCommandRunning()
        {
            if (_connection.ConnectionData.State<=ConnectionState.Offline)
            {
                return false;
            }

            return _commandLinkList.Any(c => c.IsBusy);
        }

        /// <summary>
        /// Loads a left and a right configuration file, aborting if either dialog is cancelled, and
        /// shows their comparison in a modeless dialog.
        /// </summary>
        private void compareInstrumentConfigurationFilesMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                ConfigFile fileLeft = AskForConfigFile("Left");
                if (fileLeft == null)
                {
                    return;
                }

                ConfigFile fileRight = AskForConfigFile("Right");
                if (fileRight == null)
                {
                    return;
                }

                ConfigComparison comparison = new ConfigComparison(fileLeft, fileRight);

                ConfigCompareResultDialogBox dialog = new ConfigCompareResultDialogBox(comparison);
                dialog.Show(this);

            }
            catch (Exception exc)
            {
                MessageBox.Show(this, exc.ToString());
            }
        }

        private void _findExitCodeDescriptionForUserMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                FindExitCodeUserMessageDialog.ShowDialog(this, _exitCodeListInfo, _exitCodeUserMessagesFileName);
            }
            catch (Exception exc)
            {
                MessageBox.Show(this, exc.ToString());
            }
        }

        /// <summary>
        /// The check mark is read from the settings each time the menu opens.
        /// </summary>
        private void _settingsPopupMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            try
            {
                _toolsSettingsMeasureRunTimesMenuItem.Checked = Settings.Default.MeasureRunTimes;
            }
            catch (Exception exc)
            {
                MessageBox.Show(this, exc.ToString());
            }
        }

        private void _toolsSettingsMeasureRunTimesMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // This only changes the in-memory setting. It is written to disk by the next
                // Settings.Default.Save, for example in SaveDefaultSettings when the form closes.
                Settings.Default.MeasureRunTimes = !Settings.Default.MeasureRunTimes;
                _toolsSettingsMeasureRunTimesMenuItem.Checked = Settings.Default.MeasureRunTimes;
            }
            catch (Exception exc)
            {
                MessageBox.Show(this, exc.ToString());
            }
        }

        /// <summary>
        /// Each one-second tick refreshes the safe-boot countdown in the status strip.
        /// </summary>
        private void _safeBootTimer_Tick(object sender, EventArgs e)
        {
            UpdateStatusUI();
        }

        /// <summary>
        /// Clears the instrument startup errors, then disconnects and reconnects the state monitor
        /// so it starts a new connection. A safe-boot startup error cannot be cleared and gets its
        /// own message.
        /// </summary>
        private void _clearBootErrorsMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                InstrumentCommunicationManager.Instance.ClearStartupErrors(this.InstrumentAddress);

                _connectionStateMonitor.Disconnect();
                _connectionStateMonitor.Connect(this.InstrumentAddress);
                
            }
            catch (InstrumentCommunicationException exception)
            {
                if (exception.Type == InstrumentCommunicationExitCodes.CannotClearSafeBootStartupError)
                {
                    MessageBox.Show(this,
                    "Instrument is in safe boot mode. \n\nIt is not possible to clear the safe boot startup error.",
                    this.Text,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);

                }
                else
                {
                    MessageBox.Show(this, exception.Type.ToString());
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(this, exc.ToString());
            }
        }

        private void _stopCommandsMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                StopRunningCommands();
            }
            catch (Exception exc)
            {
                MessageBox.Show(this, exc.Message);        
            }
        }

        /// <summary>
        /// Lets the user pick a fixed-pitch terminal font between 8 and 24 points, with no colour
        /// or effects. The font is applied to the editor and saved immediately.
        /// </summary>
        private void _terminalFontMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                using (var dialog = new FontDialog())
                {
                	dialog.ShowColor = false;
                	dialog.AllowVerticalFonts = false;
                	dialog.AllowScriptChange = false;
                	dialog.AllowSimulations = false;
                	dialog.FixedPitchOnly = true;
                	dialog.FontMustExist = true;
                	dialog.MinSize = 8;
                	dialog.MaxSize = 24;
                	dialog.ShowApply = false;
                	dialog.ShowEffects = false;
                	dialog.ShowHelp = false;
                    dialog.Font = Settings.Default.TerminalFont;
                    
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                    {
                        _terminalEditor.TerminalFont = dialog.Font;
                        Settings.Default.TerminalFont = dialog.Font;
                        Settings.Default.Save();
                    }
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(this, exc.ToString());
            }
        }


        /// <summary>
        /// Opens the SPI debug window without blocking this form.
        /// </summary>
        private void _spiDebugMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                SpiDebugWindow.ShowModeless(this, this.InstrumentAddress);
            }
            catch (Exception exc)
            {
                MessageBox.Show(this, exc.ToString());
            }
        }

        private void _belvitraComDebugMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                BelvitraComDebugWindow.ShowModeless(this, this.InstrumentAddress);
            }
            catch (Exception exc)
            {
                MessageBox.Show(this, exc.ToString());
            }
        }

        /// <summary>
        /// Lines entered in the editor arrive here and go through SendCommand as normal commands,
        /// so they are echoed, wrapped in the shell command and reported on exit.
        /// </summary>
        private void _terminalEditor_StartCommand(object sender, string e)
        {
            try
            {
                SendCommand(e); 
            }
            catch (Exception exc)
            {
                MessageBox.Show(this, exc.Message);
            }
        }

        /// <summary>
        /// A stop request from the editor kills every busy command, not only the latest one.
        /// </summary>
        private void _terminalEditor_StopCommands(object sender, EventArgs e)
        {
            try
            {
                StopRunningCommands();
            }
            catch (Exception exc)
            {
                MessageBox.Show(this, exc.Message);
            }
        }
    }
}
