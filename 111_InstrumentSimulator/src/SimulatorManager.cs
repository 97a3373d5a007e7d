/*
 * Runs a local instrument simulator process and mirrors its live status into an observable
 * Instrument model for the UI. The constructor picks a simulator configuration from startup
 * parameters or saved settings. It can then install and prepare the simulator directory and start
 * the process. After that it connects a main InstrumentLink and sets up two key/value monitors
 * whose handlers write into Model and raise StateUpdated. Most public async methods open their own
 * InstrumentRun on the same address, send text commands from a worker task and return the last
 * exit code. Reboot methods stop the current simulator through DoExit and start a new one, and
 * changes to the configuration rewrite SimPrep.seq so that the next boot applies them.
 */
using System;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Windows.Threading;
using System.Threading.Tasks;
using Solrato.InstrumentCommunication;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Solrato.InstrumentCommunication.EventArgs;
using InstrumentSimulator.Business;
using InstrumentSimulator.Model;
using DebugSetting = InstrumentSimulator.Model.DebugSetting;

// ReSharper disable VirtualMemberCallInConstructor

namespace InstrumentSimulator
{
    /// <summary>
    /// Owns the simulator process, the main link and both monitors, and releases them in Dispose.
    /// The finalizer does nothing, because Dispose(false) returns straight away.
    /// </summary>
    internal class SimulatorManager : IDisposable
    {
        #region Private fields

        /// <summary>
        /// Replaced by a new instance in every reboot through DoStartSimulator. Dispose sets it to
        /// null and uses null to detect that it has already run.
        /// </summary>
        private Solrato.InstrumentCommunication.InstrumentSimulator _simulator;
        /// <summary>
        /// Main status monitor. Its handlers write single keys into Model, and its updated handler
        /// publishes the model and then saves any change to the tray state.
        /// </summary>
        private IInstrumentKeyValueMonitor _monitor;
        /// <summary>
        /// Second monitor that reads the rack file config keys only when UpdateLoadedRacks asks. It
        /// is never started while a query is still running.
        /// </summary>
        private IInstrumentKeyValueMonitor _loadedRackMonitor;
        /// <summary>
        /// Sent to the simulator every time the main link reaches Online. The constructor
        /// overwrites the initial value, and SetAcceleration changes it only after its command
        /// succeeds.
        /// </summary>
        private int _acceleration = 80;
        private InstrumentLink _mainLink;
        /// <summary>
        /// Every InstrumentRun, both monitors and the main link use this address, and the
        /// simulator's network port is parsed from it.
        /// </summary>
        private readonly InstrumentAddress _address;
        private const string _SIMULATOR_DIRECTORY = "Solrato8K";
        private bool _showConsoleWindow;
        /// <summary>
        /// Tray state as it stood at the last hotel save. CommitStatusChanges compares the model
        /// with it, and after each save the model's tray state is copied into it. It starts with
        /// all four flags true.
        /// </summary>
        private readonly SampleHotel _previousHotelSetting = new SampleHotel
        {
           DoorLocked = true,
           DoorOpen = true,
           LowerTrayLoaded = true,
           UpperTrayLoaded = true,
        };

        /// <summary>
        /// These are the literals that status commands send. Incoming values are compared with
        /// _TRUE ignoring case, so any other text, including an empty one, reads as false.
        /// </summary>
        private const string _TRUE = "true";
        private const string _FALSE = "false";
        private const string _FINGERPRINT_FILE = "fingerprint.txt";
        /// <summary>
        /// RebootAsOnOff and RebootAndResetToDefaultState write a file of this name into the root
        /// directory. The generated preparation script checks for it under %FLASH% and then deletes
        /// it.
        /// </summary>
        private const string _PowerOnOffMarkerFileName = "PowerOnOff.marker";

        #endregion

        #region Event

        /// <summary>
        /// Raised only from OnStatusUpdate, with Model as the argument. DoExit calls it from a
        /// Task.Factory worker, so subscribers can be called on a thread other than the UI thread.
        /// </summary>
        public event EventHandler<InstrumentSimulator.Model.Instrument> StateUpdated;

        #endregion

        #region Public properties

        public InstrumentSimulator.Model.Instrument Model { get; set; }

        /// <summary>
        /// Read-only here. SetAcceleration is the only path that changes it at runtime.
        /// </summary>
        public int Acceleration
        {
            get { return _acceleration; }
        }

        /// <summary>
        /// Changed only when a reboot path is given a non-null console flag.
        /// </summary>
        public bool ShowConsoleWindow
        {
            get { return _showConsoleWindow; }
        }

        public bool SaveSettingsBetweenSessions { get; set; }

        public bool CloseChipHatchAutomatically { get; set; }

        /// <summary>
        /// Resolved once by the constructor from the simulator directory name. DoStartSimulator
        /// resolves the path again into a local and does not update this property.
        /// </summary>
        public string RootDirectory { get; }


        /// <summary>
        /// Gets the <see cref="ISimulatorConfig"/> created and installed at the last installation of the simulator directory.
        /// </summary>
        public ISimulatorConfig SimulatorConfig { get; private set; }

        public bool IsSolratoSeries1Supported { get; private set; }

        public bool IsRUdolfSupported { get; private set; }

        /// <summary>
        /// Created once by the constructor with its own long-lived InstrumentRun.
        /// UpdateSimulatorPreparation uses it to build the preparation commands for the hotel.
        /// </summary>
        public HotelHandler HotelHandler { get; }
        #endregion

        #region Constructor and initialization

        /// <summary>
        /// Order matters here. Library settings are applied before the simulator object exists, and
        /// the port and visibility are set before the process starts. The configuration is built
        /// before installation, and the link, Model and HotelHandler are created after start-up.
        /// </summary>
        public SimulatorManager(SimulatorStartupInfo startupParameter, bool saveSettingsBetweenSessions, bool closeChipHatchAutomatically, bool showSimulatorConsole)
        {
            _address = startupParameter.Address;
            _acceleration = startupParameter.Acceleration;
            _showConsoleWindow = showSimulatorConsole;
            SaveSettingsBetweenSessions = saveSettingsBetweenSessions;
            CloseChipHatchAutomatically = closeChipHatchAutomatically;

            // These are process-wide library defaults, so they also apply to every InstrumentRun
            // and monitor this class creates later.
            Solrato.InstrumentCommunication.Settings.Default.Deployment.VersionPolicy = VersionPolicy.MustBeIdentical;
            Solrato.InstrumentCommunication.Settings.Default.Deployment.AutoDeploy = false;
            Solrato.InstrumentCommunication.Settings.Default.Communication.ConnectionTimeout = 2000;

            if (!startupParameter.StartSimulator)
            {
                // Make sure simulator isn't replaced
                Solrato.InstrumentCommunication.Settings.Default.Deployment.AutoDeploy = false;
            }

            // DoStartSimulator repeats this setup of a new simulator object, including port and
            // visibility, on each reboot.
            _simulator = new Solrato.InstrumentCommunication.InstrumentSimulator();

            //Make sure that the simulator is using the port from given address
            _simulator.NetworkPort = GetPortFromInstrumentAddress(_address.ToString());

            _simulator.Visible = showSimulatorConsole;
            RootDirectory = _simulator.GetSimulatorRootDirectory(_SIMULATOR_DIRECTORY);

            IsSolratoSeries1Supported = SimulatorConfigBuilder.IsInstrumentTypeSupported(InstrumentTypeId.Solrato1kPlus);
            IsRUdolfSupported = SimulatorConfigBuilder.IsInstrumentTypeSupported(InstrumentTypeId.RUdolf);

            // Configuration order: an explicit instrument type wins, then the hotel and
            // buffer-selector overrides, then the saved type string. Any failure resets the saved
            // type to Solrato 8K and exits the application.
            if (startupParameter.StartSimulator)
            {
                try
                {
                    if (startupParameter.InstrumentType.HasValue)
                    {
                        // Use the explicitly requested instrument type
                        SimulatorConfig = new SimulatorConfigBuilder()
                            .WithInstrumentType(startupParameter.InstrumentType.Value)
                            .Build();
                    }
                    else if (startupParameter.UseLargeHotel.HasValue || startupParameter.BufferSelectorOptions.HasValue)
                    {
                        // The hotel and buffer-selector overrides are passed as nullable values,
                        // and the saved type string is still given to the builder alongside them.
                        SimulatorConfig = new SimulatorConfigBuilder()
                            .WithLarge8kHotel(startupParameter.UseLargeHotel)
                            .With8kBufferSelectorOptions(startupParameter.BufferSelectorOptions)
                            .WithTypeString(InstrumentSimulator.Properties.Settings.Default.InstrumentType)
                            .Build();
                    }
                    else
                    {
                        SimulatorConfig = new SimulatorConfigBuilder()
                            .WithTypeString(InstrumentSimulator.Properties.Settings.Default.InstrumentType)
                            .Build();
                    }
                }
                catch (Exception e)
                {
                    // The persisted instrument type is reset to one fixed type and saved, so the
                    // next launch does not fail the same way. Application.Exit only asks the
                    // message loops to close, so the rethrow is what stops construction from
                    // finishing.
                    MessageBox.Show(e.Message + Environment.NewLine + Environment.NewLine + "Reset settings to: Solrato 8K",
                        "InstrumentSimulator", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Properties.Settings.Default.InstrumentType = InstrumentTypeId.Solrato8KModel2018.ToString();
                    Properties.Settings.Default.Save();
                    Application.Exit();
                    throw;
                }

                // Defaults are installed when settings are not kept between sessions. Any hotel or
                // buffer override forces a wipe and a full install, so the override reaches a
                // fresh directory. For example, with settings saved and no overrides, the install
                // runs only when the fingerprint differs.
                var installDefaults = !SaveSettingsBetweenSessions;
                var reinstallOnlyIfNeeded = true;
                if (startupParameter.UseLargeHotel.HasValue || startupParameter.BufferSelectorOptions.HasValue)
                {
                    installDefaults = true;
                    reinstallOnlyIfNeeded = false;
                }

                InstallSimulator(SimulatorConfig, reinstallOnlyIfNeeded, installDefaults);
                // The marker is written after installation, because a reset install deletes the
                // whole root directory, and it is written before the process starts.
                SetCleanBootMarker(RootDirectory);

                _simulator.StartSimulatorFromDirectory(RootDirectory);
            }
            else
            {
                SimulatorConfig = new SimulatorConfigBuilder()
                    .WithTypeString(InstrumentSimulator.Properties.Settings.Default.InstrumentType)
                    .Build();
            }

            #region Setup main InstrumentLink
            // Used only to track the connection state and to queue the acceleration command. The
            // handler updates Model, so it depends on Model being assigned by the time events
            // arrive.
            _mainLink = new InstrumentLink();
            _mainLink.ConnectionStateChanged += _mainLink_ConnectionStateChanged;
            _mainLink.Connect(_address);
            #endregion

            Model = new InstrumentSimulator.Model.Instrument(SimulatorConfig.InstrumentTypeId);

            var instrumentRun = new InstrumentRun(_address);
            // The hotel handler gets its own InstrumentRun, which is kept for the lifetime of the
            // manager, unlike the short-lived runs the command methods create.
            HotelHandler = new HotelHandler(instrumentRun, Model.Hotel, RootDirectory, SimulatorConfig.InstrumentTypeId);

            // The monitors only start once the instrument is online. UpdateDebugSettings then
            // seeds the debug entries from the initial hotel state.
            SetupMonitoring();

            UpdateDebugSettings();
        }

        /// <summary>
        /// Splits at the first colon only. "localhost:52000" gives 52000. "localhost" has no port,
        /// and "host:1:2" leaves "1:2", which does not parse, so both fall back to the fixed
        /// default port.
        /// </summary>
        private int GetPortFromInstrumentAddress(string address)
        {
            string[] parts = address.Split(new[] { ':' }, 2);
            if (parts.Length > 1 && int.TryParse(parts[1], NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out var port))
            {
                return port;
            }
            return 51986;
        }

        /// <summary>
        /// Create a temp file to tell the Instrument that this is simulator setup and not a real user
        /// shutting down the instrument. So DegasserServer won't complain if the vacuum is lost because
        /// the simulated InstrumentProcesses are killed.
        /// </summary>
        private static void SetCleanBootMarker(string rootDirectory)
        {
            // File.WriteAllText does not create folders, so the Temp subfolder must already exist
            // under the given root.
            string markerFile = Path.Combine(rootDirectory, @"Temp\CleanReboot.marker");
            File.WriteAllText(markerFile, "Clean reboot");
        }

        /// <summary>
        /// Read the fingerprint that was stored at installation of the simulator directory.
        /// </summary>
        private string GetInstalledSimulatorFingerPrint(string rootDirectory)
        {
            // A missing file gives an empty string. InstallSimulator compares that value with the
            // configuration's fingerprint to decide whether to reinstall.
            string fingerPrintFilePath = Path.Combine(rootDirectory, _FINGERPRINT_FILE);
            if (File.Exists(fingerPrintFilePath))
            {
                return File.ReadAllText(fingerPrintFilePath, Encoding.UTF8);
            }
            return "";
        }

        /// <summary>
        /// Setup a fresh simulator directory: Optionally delete the current one, install a new firmware version,
        /// setup the preparation script, startup status, etc.
        /// </summary>
        /// <param name="config"></param>
        /// <param name="reinstallOnlyIfNeeded">If the new fingerprint matches the old one there will be no need to install</param>
        /// <param name="resetToDefaultSettings"></param>
        private void InstallSimulator(ISimulatorConfig config, bool reinstallOnlyIfNeeded, bool resetToDefaultSettings)
        {
            // The firmware path is a global library setting, so it must be set before
            // _simulator.InstallSimulator runs.
            Solrato.InstrumentCommunication.Settings.Default.Deployment.SimulatorFirmwarePath = config.FirmwarePackageFileName;
            Solrato.InstrumentCommunication.Settings.Default.Deployment.AutoDeploy = false;
            Solrato.InstrumentCommunication.Settings.Default.Deployment.VersionPolicy = VersionPolicy.MustBeIdentical;
            // Wipes the whole root directory, including the fingerprint file, and ignores failures
            // such as locked files. It then forces a full install, whatever the caller asked for.
            if (resetToDefaultSettings)
            {
                try
                {
                    Directory.Delete(RootDirectory, true);
                    Directory.CreateDirectory(RootDirectory);
                }
                catch (Exception)
                {
                    // Nevermind
                }

                reinstallOnlyIfNeeded = false;
            }

            // Always update the preparation
            // For instance, only the chip detection and the hotel size is decided (and written EXPLICITLY to flash) by the
            // preparation script. Also, a firmware update may patch SimPrep.seq !
            UpdateSimulatorPreparation(config);

            // Check if need to install too
            string currentFingerPrint = GetInstalledSimulatorFingerPrint(RootDirectory);
            // The preparation file has already been rewritten at this point, so a matching
            // fingerprint skips only the firmware install and the initial status file.
            if (reinstallOnlyIfNeeded && config.InstallFingerPrint == currentFingerPrint)
            {
                return;
            }

            // After installation, StatusFile.ini is written in Windows-1252 with PumpsClamped set
            // to true and TrayLoaded set to 0, as the starting status.
            _simulator.InstallSimulator(config.FirmwarePackageFileName, RootDirectory);

            File.WriteAllText(Path.Combine(RootDirectory, "StatusFile.ini"),
              @"[Boolean]
PumpsClamped=true
[Integer]
TrayLoaded=0
",
              Encoding.GetEncoding(1252)); // 1252 = Win Latin 1

            // The fingerprint is written last. An install that throws before this point leaves the
            // old fingerprint or none, so the next start that installs only when needed does not
            // skip the install.
            File.WriteAllText(Path.Combine(RootDirectory, _FINGERPRINT_FILE), config.InstallFingerPrint, Encoding.UTF8);
        }

		/// <summary>
		/// Create a seq file that executes before first simulation run.
		/// Could be used for instance to set up the simulator for a specific test with a pre-defined instrument type, hotel size, etc.
		/// </summary>
        public void UpdateSimulatorPreparation(ISimulatorConfig config)
        {
            // Builds SimPrep.seq from the configuration, one command per line. Commands that do
            // not apply to the instrument type stay as empty strings and so become blank lines. It
            // is called by installation and again whenever the buffer selector, a ReagA rack or
            // the rack-lock option changes.
            string simPrepFile = Path.Combine(RootDirectory, "SimPrep.seq");

            // A configuration without a buffer-selector value writes option 0.
            var bufferSelectorOptions = config.BufferSelectorOptions ?? 0; //0-C - Default for 8k
            var instrumentTypeId = config.InstrumentTypeId;

            string setInstrumentType = "";
            // The generated line changes the InstrumentType status only when it differs from the
            // configured type, with "Missing" as the default value. The type id is also saved to
            // SimulatorType.Id in the root directory.
            if (!string.IsNullOrWhiteSpace(config.InstrumentType))
            {
                // Check if status value 'InstrumentType' is missing
                setInstrumentType = @"~IF GetStatus(""InstrumentType"",""Missing"") <> """ + config.InstrumentType
                    + @""" THEN status InstrumentType=" + config.InstrumentType;

                File.WriteAllText(Path.Combine(RootDirectory, "SimulatorType.Id"), config.InstrumentType, Encoding.UTF8);
            }

            string setRackOnUpperShelf = "";
            string setRackOnLowerShelf = "";

            string lockRackCommand = "";

            // Two instrument types get the value 18. For the other types the line ends in an empty
            // value, and the family branch below removes the line entirely.
            string setHw = "~config [config]SystemHwRevision=";
            if (instrumentTypeId == InstrumentTypeId.Solrato8KModel2018 ||
                instrumentTypeId == InstrumentTypeId.Solrato8kPlus)
            {
                setHw += "18";
            }

            // For this family, each shelf starts locked with its ReagA flag taken from the
            // configuration. The lower-shelf line is added only when the hotel has 2 shelves.
            if (instrumentTypeId.IsFamilyUno())
            {
                setHw = "";

                setRackOnUpperShelf = "~Status -vb TrayReagAOnUpperShelf=" + StatusKey.BoolToString(config.ReagAOnUpperShelf)
                    + " TraySampleRackLockedUpperShelf=true TrayReagentRackLockedUpperShelf=true SimulatorHasUnlockedRackOnUpperShelf=false";

                if (instrumentTypeId.HotelShelfCount() == 2)
                {
                    setRackOnLowerShelf = "~Status -vb TrayReagAOnLowerShelf=" + StatusKey.BoolToString(config.ReagAOnLowerShelf)
                        + " TraySampleRackLockedLowerShelf=true TrayReagentRackLockedLowerShelf=true SimulatorHasUnlockedRackOnUpperLower=false";
                }

                lockRackCommand = "~config [Pos]ReagentRackIdSensorsMissing=" + StatusKey.BoolToString(config.LockAndChangeRackAutomatically);
            }

            // Set this Solrato's OS version !!! Under Windows we need the weird escapes !!!
            string setOsVersion = @"~Status VersionOsBuild=";
            // Uses the same two version strings as ToggleValidInstrumentOsVersion and reads the
            // persisted flag, so a toggle survives a reinstall.
            setOsVersion += Properties.Settings.Default.IsOsVersionValid ? @"0.0.13" : @"0.0.8";

            //will allow tests NOT to have to create this simulator subdirectory before starting this application 
            if (!Directory.Exists(RootDirectory))
            {
                Directory.CreateDirectory(RootDirectory);
            }
            // Holds a double quote so the FileExist argument can be quoted inside the interpolated
            // string.
            char ch = '"';
            // The order of the lines matters. StatusFile -i runs first, and the marker check must
            // run before the DEL that removes the marker. The hotel size and hotel state commands
            // from HotelHandler come last.
            File.WriteAllText(simPrepFile, string.Join("\r\n", new[]
            {
                "StatusFile -i", // Assure clean state
                $"~IF FileExist( {ch}%FLASH%{_PowerOnOffMarkerFileName}{ch} ) THEN DEL -i %TEMP%RebootNeeded.marker", // Signal instrument to reset its DD flash filesystem
                $@"DEL -i %FLASH%{_PowerOnOffMarkerFileName}", // Clean up 

                $"~BufferSelector -c{bufferSelectorOptions}", // 0-C

                @"~Config [Simulator]Acceleration=99",
                setInstrumentType,
                setHw,

                // Default door closed and gone lights out
                @"~Status -vb LightInHotelAutomaticOn=false SimulatorBreakIntoHotel=false",
                setRackOnUpperShelf,
                setRackOnLowerShelf,
                lockRackCommand,

                $@"~Status -vi HotelCurrentFloor=0 HotelShelfCount={instrumentTypeId.HotelShelfCount()}",
                setOsVersion,

                "~" + HotelHandler.SetupHotelSizePreparationsCommand(config.InstrumentTypeId),
                "~" + HotelHandler.RestoreHotelStatePreparationCommand,
            }), Encoding.UTF8);
        }

        /// <summary>
        /// Brings the reagent rack type of the shelf whose tray is in the sample compartment into
        /// line with Rack2Name. For example, with the upper tray loaded, Rack2Name "reaga" and type
        /// ReagB, the type becomes ReagA and UpperReagentRackTypeUpdated is set. Any other name
        /// turns ReagA into ReagB. A type that is neither ReagA nor ReagB is written back unchanged
        /// but is still flagged as updated.
        /// </summary>
        private void UpdateSeries1ReagentRackType()
        {
            Series1Rack trayType;
            switch (Model.SampleCompartmentTray)
            {
                case TrayInSampleCompartment.Upper:
                    trayType = Model.Hotel.UpperReagentRackType;
                    break;
                case TrayInSampleCompartment.Lower:
                    trayType = Model.Hotel.LowerReagentRackType;
                    break;
                default:
                    // When no upper or lower tray is loaded there is no shelf to update, so
                    // nothing changes.
                    return;
            }

            if (Model.Rack2Name.Equals("ReagA", StringComparison.OrdinalIgnoreCase))
            {
                if (trayType != Series1Rack.ReagA)
                {
                    trayType = Series1Rack.ReagA;
                }
                else
                {
                    return;
                }
            }
            else
            {
                if (trayType == Series1Rack.ReagB)
                {
                    return;
                }
                if (trayType == Series1Rack.ReagA)
                {
                    trayType = Series1Rack.ReagB;
                }
            }

            if (Model.SampleCompartmentTray == TrayInSampleCompartment.Upper)
            {
                Model.Hotel.UpperReagentRackType = trayType;
                Model.Hotel.UpperReagentRackTypeUpdated = true;
            }
            else
            {
                Model.Hotel.LowerReagentRackType = trayType;
                Model.Hotel.LowerReagentRackTypeUpdated = true;
            }
        }

        /// <summary>
        /// Called when the loaded-rack query completes. The rack type is reconciled before
        /// subscribers are notified.
        /// </summary>
        private void OnRacksUpdate()
        {
            UpdateSeries1ReagentRackType();
            OnStatusUpdate();
        }

        /// <summary>
        /// Debug settings are refreshed first so subscribers see them match the model. The handler
        /// is copied to a local so a concurrent unsubscribe cannot null it between the check and
        /// the call.
        /// </summary>
        private void OnStatusUpdate()
        {
            UpdateDebugSettings();
            var handler = StateUpdated;
            handler?.Invoke(this, Model);
        }

        /// <summary>
        /// Saves the hotel state only when the tray state differs from the last saved snapshot, so
        /// repeated monitor updates with no tray change do not write anything.
        /// </summary>
        public void CommitStatusChanges()
        {
            if (Model.Hotel.IsTrayStateEqual(_previousHotelSetting))
            {
                return;
            }

            // Save the tray state to the flash
            HotelHandler.SaveHotelState();
            Model.Hotel.CopyTrayStateTo(_previousHotelSetting);
        }

        private string InstrumentBoolValue(bool boolValue)
        {
            return boolValue
                       ? _TRUE
                       : _FALSE;
        }

        /// <summary>
        /// Mirrors the model into debug entries keyed by the same status names that
        /// GetDebugSettingUpdateCommand later sends back to the instrument.
        /// </summary>
        private void UpdateDebugSettings()
        {
            var debugModel = Model.Debug;
            var hotel = Model.Hotel;
            debugModel.UpdateSetting("HotelDoorLocked", hotel.DoorLocked);
            debugModel.UpdateSetting("HotelDoorOpen", hotel.DoorOpen);
            debugModel.UpdateSetting("LightInHotel", hotel.IsLightOn);
            debugModel.UpdateSetting("LightInSampleCompartment", Model.IsSampleCompartmentLightsOn);
            debugModel.UpdateSetting("TrayLoaded", Model.SampleCompartmentTray);
            debugModel.UpdateSetting("TrayOnUpperShelf", hotel.UpperTrayLoaded);
            debugModel.UpdateSetting("TrayOnLowerShelf", hotel.LowerTrayLoaded);
        }

        /// <summary>
        /// Text that is not an integer is treated as 0. For example, "3" gives option 3 with the
        /// buffer selector installed, and "" or "x" gives 0 with it not installed.
        /// </summary>
        private void BufferSelectorOptionUpdated(string textValue)
        {
            if (!int.TryParse(textValue, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out var bufferOptions))
            {
                bufferOptions = 0;
            }

            Model.Status.BufferSelectorOption = bufferOptions;
            Model.IsBufferSelectorInstalled = bufferOptions != 0;
        }

        /// <summary>
        /// Each call captures its own shelfNumber, so the handlers for TrayOnShelf3 and
        /// TrayWantedOnShelf3 write index 3. The arrays are indexed directly by the 1-based shelf
        /// number.
        /// </summary>
        private void SetupLargeHotelTrayOnShelfHandler(int shelfNumber)
        {
            _monitor.AddKeyHandler("TrayOnShelf" + shelfNumber, s =>
            {
                Model.Hotel.TrayLoaded[shelfNumber] = s.Equals(_TRUE, StringComparison.OrdinalIgnoreCase);
            });
            _monitor.AddKeyHandler("TrayWantedOnShelf" + shelfNumber, s =>
            {
                Model.Hotel.TrayWanted[shelfNumber] = s.Equals(_TRUE, StringComparison.OrdinalIgnoreCase);
            });
        }

        /// <summary>
        /// An empty value becomes "None", which gives not holding and not running. "Holding" gives
        /// holding and not running, and any other value, such as "Running", gives running.
        /// </summary>
        private void UpdateStandbyState(string stateText)
        {
            // If no state data is available, consider this instrument idle
            if (string.IsNullOrWhiteSpace(stateText))
            {
                stateText = "None";
            }

            Model.Status.StandbyState = stateText;

            // The holding state has its own status field to make all AW consisten to handle
            // only two states Idle and not Idle 
            Model.Status.IsStandbyHolding = stateText.Equals("Holding", StringComparison.OrdinalIgnoreCase);
            Model.Status.IsStandbyRunning = !stateText.Equals("None", StringComparison.OrdinalIgnoreCase)
                                            && !Model.Status.IsStandbyHolding;
        }

        /// <summary>
        /// Setup main CommandReader and its monitor
        /// </summary>
        private void SetupMonitoring()
        {
            // Both monitors take the dispatcher of the constructing thread.
            _monitor = new InstrumentKeyValueMonitor(_address, false, Dispatcher.CurrentDispatcher);
            // After each batch of key updates, the model is published and then the hotel tray
            // state is saved if it changed.
            _monitor.InstallUpdatedHandler(() =>
            {
                OnStatusUpdate();
                CommitStatusChanges();
            }, true);

            _monitor.AddKeyHandler("TrayOnUpperShelf", s =>
            {
                Model.Hotel.UpperTrayLoaded = s.Equals(_TRUE, StringComparison.OrdinalIgnoreCase);
            });
            _monitor.AddKeyHandler("TrayOnLowerShelf", s =>
            {
                Model.Hotel.LowerTrayLoaded = s.Equals(_TRUE, StringComparison.OrdinalIgnoreCase);
            });

            // Do for all possible trays( see SimulatorStartupOptions's CreateModelWithSeriesOneRacks extension)
            for (int i = 1; i <= 6; i++)
            {
                // Registers shelves 1 to 6, which the TrayOnShelf* and TrayWantedOnShelf* entries
                // in the monitor command supply.
                SetupLargeHotelTrayOnShelfHandler(i);
            }

            _monitor.AddKeyHandler("TrayJammed", s =>
            {
                Model.Hotel.TrayJammed = s.Equals(_TRUE, StringComparison.OrdinalIgnoreCase);
            });
            _monitor.AddKeyHandler("LightInHotel", s =>
            {
                Model.Hotel.IsLightOn = s.Equals(_TRUE, StringComparison.OrdinalIgnoreCase);
            });
            _monitor.AddKeyHandler("HotelDoorOpen", s =>
            {
                Model.Hotel.DoorOpen = s.Equals(_TRUE, StringComparison.OrdinalIgnoreCase);
            });
            // Unlocking the hotel door starts a new rack query, because racks may have been
            // swapped while the door was unlocked.
            _monitor.AddKeyHandler("HotelDoorLocked", s =>
            {
                Model.Hotel.DoorLocked = s.Equals(_TRUE, StringComparison.OrdinalIgnoreCase);
                if (!Model.Hotel.DoorLocked)
                {
                    UpdateLoadedRacks();
                }
            });
            _monitor.AddKeyHandler("HotelCurrentFloor", s =>
            {
                // int.Parse throws on text that is not an integer, so this key must always carry a
                // number.
                Model.Hotel.CurrentFloor = int.Parse(s, NumberStyles.Integer, NumberFormatInfo.InvariantInfo);
            });

            // In a large hotel, values from 0 to 99 are ignored because TrayLoadedFromShelf names
            // the shelf instead. In a large hotel "1" is ignored and "-1" is applied. In a normal
            // hotel every value is cast to the tray enum and the racks are queried again.
            _monitor.AddKeyHandler("TrayLoaded", s =>
            {
                var tray = int.Parse(s, NumberStyles.Integer, NumberFormatInfo.InvariantInfo);
                if (Model.Hotel.IsLargeHotel && tray >= 0 && tray < 100) { return; }

                Model.SampleCompartmentTray = (TrayInSampleCompartment)tray;
                UpdateLoadedRacks();
            });

            _monitor.AddKeyHandler("TrayLoadedFromShelf", s =>
            {
                // This is an extra key to tell which of the shelves that has moved the tray into TS if TrayLoaded has a new value

                // Only used for large hotels
                if (!Model.Hotel.IsLargeHotel) { return; }

                Model.SampleCompartmentTray = (TrayInSampleCompartment)
                            int.Parse(s, NumberStyles.Integer, NumberFormatInfo.InvariantInfo);
                UpdateLoadedRacks();
            });

            // Handle breaking into hotel
            _monitor.AddKeyHandler("SimulatorBreakIntoHotel", s =>
            {
                Model.Hotel.SimulateBreakIntoHotelAtNextMove = s.Equals(_TRUE, StringComparison.OrdinalIgnoreCase);
            });


            // Handle chip changes
            _monitor.AddKeyHandler("Docked", s =>
            {
                Model.Chip.IsDocked = s.Equals(_TRUE, StringComparison.OrdinalIgnoreCase);
            });
            _monitor.AddKeyHandler("SimulatorChipDoorOpen", s =>
            {
                Model.Chip.IsHatchOpen = s.Equals(_TRUE, StringComparison.OrdinalIgnoreCase);
            });
            _monitor.AddKeyHandler("ChipId", s =>
            {
                Model.Chip.Id = s;
            });
            _monitor.AddKeyHandler("ChipType", s =>
            {
                Model.Chip.ChipType = s;
            });
            _monitor.AddKeyHandler("ChipName", s =>
            {
                Model.Chip.Name = s;
            });
            _monitor.AddKeyHandler("ChipLotNr", s =>
            {
                Model.Chip.LotNr = s;
            });

            // Handle temperature control of light
            _monitor.AddKeyHandler("LightInSampleCompartment", s =>
            {
                Model.IsSampleCompartmentLightsOn = s.Equals(_TRUE, StringComparison.OrdinalIgnoreCase);
            });

            // Standby states
            _monitor.AddKeyHandler("StandbyState", UpdateStandbyState);
            _monitor.AddKeyHandler("StandbyRemainingTime", s =>
            {
                Model.Status.StandbyRemainingTime = s;
            });
            _monitor.AddKeyHandler("StandbyHoldTime", s =>
            {
                Model.Status.StandbyHoldTime = s;
            });

            // Temperature stuff
            _monitor.AddKeyHandler("TempOptics", s =>
            {
                Model.Status.Temp = s;
            });
            _monitor.AddKeyHandler("TempOpticsTarget", s =>
            {
                Model.Status.TempTarget = s;
            });
            _monitor.AddKeyHandler("TempOpticsStable", s =>
            {
                Model.Status.TempStable = s.Equals(_TRUE, StringComparison.OrdinalIgnoreCase);
            });
            _monitor.AddKeyHandler("TempTray", s =>
            {
                Model.Status.TempTray = s;
            });
            _monitor.AddKeyHandler("TempTrayTarget", s =>
            {
                Model.Status.TempTrayTarget = s;
            });

            _monitor.AddKeyHandler("PumpsClamped", s =>
            {
                Model.Status.PumpsClamped = s.Equals(_TRUE, StringComparison.OrdinalIgnoreCase);
            });

            _monitor.AddKeyHandler("BufferSelectorOptions", BufferSelectorOptionUpdated);

            _monitor.AddKeyHandler("BufferPosition", s =>
            {
                Model.Status.BufferPosition = s;
            });

            _monitor.AddKeyHandler("SensorgramIsRunning", s =>
            {
                Model.Status.SensorgramIsRunning = s.Equals(_TRUE, StringComparison.OrdinalIgnoreCase);
            });

            _monitor.AddKeyHandler("VersionOsBuild", s =>
            {
                Model.OsVersion = s;
            });

            _monitor.AddKeyHandler("SimulatorSensorgramNoise", s =>
            {
                // Noise and drift are parsed with the invariant culture, so "0.5" reads correctly
                // whatever the local settings are, and text that is not a number throws.
                Model.Status.SimulatorSensorgramNoise = double.Parse(s, NumberStyles.Float, NumberFormatInfo.InvariantInfo);
            });

            _monitor.AddKeyHandler("SimulatorSensorgramDrift", s =>
            {
                Model.Status.SimulatorSensorgramDrift = double.Parse(s, NumberStyles.Float, NumberFormatInfo.InvariantInfo);
            });

            // Handle satus updates with startup exit codes
            _monitor.AddKeyHandler("StartupExitCodes", s =>
            {
                // Startup errors are cleared only when the reported list is empty, the instrument
                // is not in safe mode and the connection currently shows Failure.
                if (string.IsNullOrWhiteSpace(s) && !Model.IsInSafeMode && Model.ConnectionState == ConnectionState.Failure)
                {
                    // If all errors are cleared, set the connection state indicator with startup errors as Established again
                    InstrumentCommunicationManager.Instance.ClearStartupErrors(_address);
                }
            });

            #region Status update of rack lock state

            _monitor.AddKeyHandler("TraySampleRackLockedUpperShelf", s =>
            {
                Model.Hotel.UpperSamplePlateLocked = s.Equals(_TRUE, StringComparison.OrdinalIgnoreCase);
            });
            _monitor.AddKeyHandler("TraySampleRackLockedLowerShelf", s =>
            {
                Model.Hotel.LowerSamplePlateLocked = s.Equals(_TRUE, StringComparison.OrdinalIgnoreCase);
            });
            _monitor.AddKeyHandler("TrayReagentRackLockedUpperShelf", s =>
            {
                Model.Hotel.UpperReagentRackLocked = s.Equals(_TRUE, StringComparison.OrdinalIgnoreCase);
            });
            _monitor.AddKeyHandler("TrayReagentRackLockedLowerShelf", s =>
            {
                Model.Hotel.LowerReagentRackLocked = s.Equals(_TRUE, StringComparison.OrdinalIgnoreCase);
            });

            _monitor.AddKeyHandler("SimulatorHasUnlockedRackOnUpperShelf", s =>
            {
                Model.Hotel.SimulatorHasUnlockedRackOnUpperShelf = s.Equals(_TRUE, StringComparison.OrdinalIgnoreCase);
            });

            _monitor.AddKeyHandler("SimulatorHasUnlockedRackOnUpperLower", s =>
            {
                Model.Hotel.SimulatorHasUnlockedRackOnLowerShelf = s.Equals(_TRUE, StringComparison.OrdinalIgnoreCase);
            });


            // Any value other than true, including an empty one, is recorded as ReagB.
            _monitor.AddKeyHandler("TrayReagAOnUpperShelf", s =>
            {
                Model.Hotel.UpperReagentRackType = s.Equals(_TRUE, StringComparison.OrdinalIgnoreCase)
                    ? Series1Rack.ReagA
                    : Series1Rack.ReagB;
            });

            _monitor.AddKeyHandler("TrayReagAOnLowerShelf", s =>
            {
                Model.Hotel.LowerReagentRackType = s.Equals(_TRUE, StringComparison.OrdinalIgnoreCase)
                    ? Series1Rack.ReagA
                    : Series1Rack.ReagB;
            });

            #endregion

            // A second monitor to get info about the New rack loaded into the TS
            _loadedRackMonitor = new InstrumentKeyValueMonitor(_address, false, Dispatcher.CurrentDispatcher);
            // Only the part before the first dot of each rack file name is kept.
            _loadedRackMonitor.AddKeyHandler("[Pos]Rack1File", s => Model.Rack1Name = ExtractRackName(s));
            _loadedRackMonitor.AddKeyHandler("[Pos]Rack2File", s => Model.Rack2Name = ExtractRackName(s));
			// Each completed rack query reconciles the rack type and raises StateUpdated.
			_loadedRackMonitor.Ready += (sender, args) => OnRacksUpdate();

            // Start Sample Compartment CommandReader monitor and keep it running for continuous updating
            var monitorCommands = new StringBuilder("status -d1 -g -i ");
            // The command asks for every listed status key in one monitored call. Entries ending
            // in * are sent as written, and the handlers registered for concrete keys such as
            // TrayOnShelf1 rely on them.
            monitorCommands.Append(string.Join(" ", new[]
            {
                    // Hotel
					"TrayOnUpperShelf",
					"TrayOnLowerShelf",
					"LightInHotel",
                    "LightInSampleCompartment",
                    "HotelDoorLocked",
                    "HotelDoorOpen",
                    "StandbyState",
                    "StandbyRemainingTime",

                    // Temp
                    "TempOptics",
                    "TempOpticsTarget",
                    "TempOpticsStable",
                    "TempTray",
                    "TempTrayTarget",

                    "TrayLoaded",
                    "TrayLoadedFromShelf",

                    // Chip
                    "Docked",
                    "SimulatorChipDoorOpen",
                    "ChipId",
                    "ChipType",
                    "ChipName",
                    "ChipLotNr",

                    // Pumps
                    "PumpsClamped",
                    
					// Buffer Selector
                    "BufferSelectorOptions",
                    "BufferPosition",

                    // Status
                    "StartupExitCodes",
                    "TrayJammed",

                    "HotelCurrentFloor",

                    "TraySampleRackLockedUpperShelf",
                    "TrayReagentRackLockedUpperShelf",

                    "TraySampleRackLockedLowerShelf",
                    "TrayReagentRackLockedLowerShelf",

                    "SimulatorHasUnlockedRackOnUpperShelf",
                    "SimulatorHasUnlockedRackOnUpperLower",
                    "VersionOsBuild",
                    "StandbyHoldTime",

                    "SensorgramIsRunning",

                    "SimulatorSensorgramNoise*",
                    "SimulatorSensorgramDrift*",
                    "SimulatorBreakIntoHotel*",
                    
                    "TrayOnShelf*",
                    "TrayWantedOnShelf*"
                }));

            // Run this instrument command as soon as instrument is 'online'
            string monitorCommandLine = monitorCommands.ToString();

            // A lost connection or an aborted run ends silently. Exit code (91, 7) starts the
            // monitor again with one more -i, and the message is shown only when the link is not
            // in safe boot. Any other error is only shown.
            _monitor.Ready += (sender, args) =>
            {
                if (args.ExitCode.IsConnectionLost || args.ExitCode.IsAborted)
                {
                    return;
                }

                if (args.ExitCode.Equals(91, 7)) // status error probably missing when running SafeBoot with Series 2
                {
                    if (_mainLink.ConnectionData?.IsSafeBoot != true)
                    {
                        MessageBox.Show(String.Format("Status _monitor: {0}\n\nStatus items are missing, retry ignoring missing keys.", args.ExitCode));
                    }
                    _monitor.Start(monitorCommandLine + " -i"); //rerun with -i ignore missing
                }
                else if (args.ExitCode.IsError)
                {
                    MessageBox.Show(String.Format("Status _monitor: {0}", args.ExitCode));
                }
            };

            // The command is stored now and runs once the instrument is online.
            _monitor.StartWhenOnline(monitorCommandLine, true);
        }

        /// <summary>
        /// For example, "ReagA.rack" gives "ReagA", a name with no dot is returned whole, and
        /// "a.b.c" gives "a".
        /// </summary>
        private string ExtractRackName(string fileName)
        {
            return fileName.Split(new Char[] { '.' })[0];
        }

        /// <summary>
        /// Update the currently loaded racks (called at start up of monitoring and after tray is loaded)
        /// </summary>
        private void UpdateLoadedRacks()
        {
            // If a query is still running, no new one starts, and the running query's Ready
            // handler still publishes the racks.
            if (!_loadedRackMonitor.IsBusy)
            {
                //query the [Pos] config keys for the currently loaded racks
                _loadedRackMonitor.Start(string.Format(CultureInfo.InvariantCulture,
                                                "config {0} {1}"
                                                , "[Pos]Rack1File"
                                                , "[Pos]Rack2File"));
            }
        }

        #endregion

        #region Status and state

        /// <summary>
        /// Copies the link's state into Model. Reaching Online or higher clears the booting
        /// message. Falling below Online sets a reboot message only when none is present, so a
        /// message set by DoExit is kept. Acceleration is sent again on each move to exactly
        /// Online, and the chip-hatch setting is sent at Online or higher.
        /// </summary>
        private void _mainLink_ConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            Model.ConnectionState = e.State;
            Model.IsInSafeMode = e.IsSafeBoot;
            Model.InstrumentId = e.InstrumentId;
            Model.InstrumentType = e.InstrumentType;
            
            if (e.State >= ConnectionState.Online)
            {
                Model.BootingMessage = "";
            }

            if (e.State < ConnectionState.Online && string.IsNullOrWhiteSpace(Model.BootingMessage))
            {
                Model.BootingMessage = "Unexpected simulator reboot, please wait...";
            }

            if (e.State == ConnectionState.Online)
            {
                _mainLink.QueueCommand(string.Format(CultureInfo.InvariantCulture, "config {0}={1}", 
                    "[Simulator]Acceleration", _acceleration));
            }

            // The startup exit codes are joined with ", " for display, so an empty list shows an
            // empty string.
            var codes = new List<ExitCode>(e.ConnectionData.StartupExitCodes);
            Model.StartupExitCodes = string.Join(", ", codes.Select(ec => ec.ToString()));

            OnStatusUpdate();
            if (e.State >= ConnectionState.Online)
            {
                // Render new value to simulator
                CommitCloseChipHatchSetting();
            }
        }

        /// <summary>
        /// Shared pattern: a worker task runs the command so the caller's thread is not blocked for
        /// up to the timeout. TryRunCommand's out parameter overwrites the initial exit code, and
        /// that result is returned.
        /// </summary>
        public async Task<ExitCode> CloseChipHatch()
        {
            ExitCode exitCode = ExitCode.CommandNotFoundError;
            await Task.Factory.StartNew(() =>
            {
                var instrumentRun = new InstrumentRun(_address);
                instrumentRun.TryRunCommand(
                    string.Format("status -vb {0}={1}", "SimulatorChipDoorOpen", _FALSE),
                    10000,
                    out exitCode);
            });
            return exitCode;
        }

        /// <summary>
        /// Opening the hatch uses a Dock command rather than writing the status key that
        /// CloseChipHatch writes.
        /// </summary>
        public async Task<ExitCode> OpenChipHatch()
        {
            ExitCode exitCode = ExitCode.CommandNotFoundError;
            await Task.Factory.StartNew(() =>
            {
                var instrumentRun = new InstrumentRun(_address);
                instrumentRun.TryRunCommand("Dock -o", 10000, out exitCode);
            });
            return exitCode;
        }

        /// <summary>
        /// Docking and undocking use twice the timeout of the other single commands.
        /// </summary>
        public async Task<ExitCode> DockChip()
        {
            ExitCode exitCode = ExitCode.CommandNotFoundError;
            await Task.Factory.StartNew(() =>
            {
                var instrumentRun = new InstrumentRun(_address);
                instrumentRun.TryRunCommand("DOCK d", 20000, out exitCode);
            });
            return exitCode;
        }

        public async Task<ExitCode> UndockChip()
        {
            ExitCode exitCode = ExitCode.CommandNotFoundError;
            await Task.Factory.StartNew(() =>
            {
                var instrumentRun = new InstrumentRun(_address);
                instrumentRun.TryRunCommand("DOCK u -g", 20000, out exitCode);
            });
            return exitCode;
        }

        public async Task<ExitCode> CloseDoor()
        {
            ExitCode exitCode = ExitCode.CommandNotFoundError;
            await Task.Factory.StartNew(() =>
            {
                var instrumentRun = new InstrumentRun(_address);
                instrumentRun.TryRunCommand(
                    string.Format("status -vb {0}={1}", "HotelDoorOpen", _FALSE),
                    10000,
                    out exitCode);
            });
            return exitCode;
        }

        public async Task<ExitCode> OpenDoor()
        {
            ExitCode exitCode = ExitCode.CommandNotFoundError;
            await Task.Factory.StartNew(() =>
            {
                var instrumentRun = new InstrumentRun(_address);
                instrumentRun.TryRunCommand(
                    string.Format("status -vb {0}={1}", "HotelDoorOpen", _TRUE),
                    10000,
                    out exitCode);
            });
            return exitCode;
        }

        /// <summary>
        /// The upper and lower positions map to their own keys. For any other position, the
        /// arithmetic gives back the position's own numeric value, so a value of 3 gives
        /// TrayOnShelf3.
        /// </summary>
        private string GetTrayPositionKey(TrayPosition position)
        {
            switch (position)
            {
                case TrayPosition.Upper:
                    return "TrayOnUpperShelf";
                case TrayPosition.Lower:
                    return "TrayOnLowerShelf";
                default:
                    return "TrayOnShelf" + (((int)position - 1) + 1);
            }
        }

        public async Task<ExitCode> UnloadTray(TrayPosition position)
        {
            ExitCode exitCode = ExitCode.CommandNotFoundError;
            await Task.Factory.StartNew(() =>
            {
                var instrumentRun = new InstrumentRun(_address);
                instrumentRun.TryRunCommand(
                    string.Format("status -vb {0}={1}", GetTrayPositionKey(position), _FALSE),
                    10000,
                    out exitCode);
            });
            return exitCode;
        }

        public async Task<ExitCode> LoadTray(TrayPosition position)
        {
            ExitCode exitCode = ExitCode.CommandNotFoundError;
            await Task.Factory.StartNew(() =>
            {
                var instrumentRun = new InstrumentRun(_address);
                instrumentRun.TryRunCommand(
                    string.Format("status -vb {0}={1}", GetTrayPositionKey(position), _TRUE), 
                    10000, 
                    out exitCode);
            });
            return exitCode;
        }

        /// <summary>
        /// The sample compartment light uses AL and the hotel light below uses HL, with 1 for on
        /// and 0 for off.
        /// </summary>
        public async Task<ExitCode> SampleCompartmentLightSwitch(bool turnOn)
        {
            ExitCode exitCode = ExitCode.CommandNotFoundError;
            await Task.Factory.StartNew(() =>
            {
                var instrumentRun = new InstrumentRun(_address);
                instrumentRun.TryRunCommand(
                    string.Format("Hotel AL{0}", turnOn ? 1 : 0),
                    10000,
                    out exitCode);
            });
            return exitCode;
        }

        public async Task<ExitCode> HotelLightSwitch(bool turnOn)
        {
            ExitCode exitCode = ExitCode.CommandNotFoundError;
            await Task.Factory.StartNew(() =>
            {
                var instrumentRun = new InstrumentRun(_address);
                instrumentRun.TryRunCommand(
                    string.Format("Hotel HL{0} ", turnOn ? 1 : 0),
                    10000,
                    out exitCode);
            });
            return exitCode;
        }

        public async Task<ExitCode> LightSwitch(bool turnOn)
        {
            ExitCode exitCode = ExitCode.CommandNotFoundError;
            await Task.Factory.StartNew(() =>
            {
                var instrumentRun = new InstrumentRun(_address);
                instrumentRun.TryRunCommand(
                    string.Format("sequence -q Light.seq {0}", turnOn ? 1 : 0),
                    10000,
                    out exitCode);
            });
            return exitCode;
        }

        /// <summary>
        /// For example, channels {1,2}, flowcells {3}, warning 4 and count 5 give "SimSensorgram
        /// -c1,2 -f3 DipFlags=4 DipCount=5". An empty channel list sends a bare -c.
        /// </summary>
        public async Task<ExitCode> SimulateDipWarnings(uint warning, int warningUntilCount, IEnumerable<int> channels, IEnumerable<int> flowcells)
        {
            ExitCode exitCode = ExitCode.CommandNotFoundError;
            await Task.Factory.StartNew(() =>
            {
                var instrumentRun = new InstrumentRun(_address);
                string command = string.Format(CultureInfo.InvariantCulture, "SimSensorgram -c{0} -f{1} DipFlags={2} DipCount={3}",
                    string.Join(",", channels), string.Join(",", flowcells), warning, warningUntilCount);
                
                instrumentRun.TryRunCommand(command, 10000, out exitCode);
            });
            return exitCode;
        }

        /// <summary>
        /// The doubled braces in the format string produce %S{Docked}. The script undocks if a chip
        /// is docked and then sets PumpsClamped to false through StatusFile, with a longer timeout
        /// than the other commands.
        /// </summary>
        public async Task<ExitCode> SimulateShutdown()
        {
            ExitCode exitCode = ExitCode.CommandNotFoundError;
            await Task.Factory.StartNew(() =>
            {
                var instrumentRun = new InstrumentRun(_address);
                string command = string.Format(CultureInfo.InvariantCulture,
                    "IF %S{{Docked}}=true THEN Dock u\nStatusFile -vb {0}=false",
                    "PumpsClamped");
                instrumentRun.TryRunCommand(command, 60000, out exitCode);
            });
            return exitCode;
        }

        /// <summary>
        /// A Boolean setting gives for example "status -vb HotelDoorOpen=true", and a LoadedTray
        /// setting gives "status -vi TrayLoaded=2". Value must match the setting type or the cast
        /// throws. Other types produce empty type and value arguments.
        /// </summary>
        private string GetDebugSettingUpdateCommand(DebugSetting setting)
        {
            string typeArg = "";
            string valueArg = "";
            if (setting.SettingType == InstrumentSimulator.Model.DebugSettingType.Boolean)
            {
                typeArg = "-vb";
                valueArg = (bool)setting.Value
                    ? _TRUE
                    : _FALSE;
            }
            else if (setting.SettingType == InstrumentSimulator.Model.DebugSettingType.LoadedTray)
            {
                typeArg = "-vi";
                valueArg = ((int)setting.Value).ToString(NumberFormatInfo.InvariantInfo);
            }

            return string.Format(CultureInfo.InvariantCulture, "status {0} {1}={2}",
                typeArg, setting.Key, valueArg);
        }

        /// <summary>
        /// The range 0 to 100 is checked before anything is sent. _acceleration changes only on
        /// success, so the next move to Online sends the last value that was accepted.
        /// </summary>
        public async Task<ExitCode> SetAcceleration(int acceleration)
        {
            if (acceleration < 0 || acceleration > 100) { throw new ArgumentOutOfRangeException("acceleration"); }

            ExitCode exitCode = ExitCode.CommandNotFoundError;
            await Task.Factory.StartNew(() =>
            {
                var instrumentRun = new InstrumentRun(_address);
                var success = instrumentRun.TryRunCommand(
                    string.Format(CultureInfo.InvariantCulture, "config {0}={1}",
                        "[Simulator]Acceleration", acceleration),
                    10000,
                    out exitCode);
                if (success)
                {
                    _acceleration = acceleration;
                }
            });
            return exitCode;
        }

        public async Task<ExitCode> UpdateDebugSetting(DebugSetting setting)
        {
            ExitCode exitCode = ExitCode.CommandNotFoundError;
            await Task.Factory.StartNew(() =>
            {
                var instrumentRun = new InstrumentRun(_address);
                instrumentRun.TryRunCommand(GetDebugSettingUpdateCommand(setting), 10000, out exitCode);
            });
            return exitCode;
        }

        /// <summary>
        /// Declared async void, so callers cannot await the reboot or see when it has finished.
        /// Stopping and starting run one after the other on a worker task so that the old process
        /// is gone before the new one starts.
        /// </summary>
        private async void DoReboot(bool? showSimulatorConsoleWindow, bool bootSafeMode, bool cleanReboot)
        {
            _showConsoleWindow = showSimulatorConsoleWindow ?? _showConsoleWindow;
            await Task.Factory.StartNew(() =>
            {
                DoExit("Rebooting simulator...");
                DoStartSimulator(showSimulatorConsoleWindow, bootSafeMode, cleanReboot);
            });
        }

        /// <summary>
        /// A new simulator object is needed because DoExit disposed the previous one. A safe-mode
        /// request sets both safe-boot flags, and the clean-reboot marker is written only when
        /// asked for.
        /// </summary>
        private void DoStartSimulator(bool? showSimulatorConsoleWindow, bool bootSafeMode, bool cleanReboot)
        {
            _showConsoleWindow = showSimulatorConsoleWindow ?? _showConsoleWindow;
            _simulator = new Solrato.InstrumentCommunication.InstrumentSimulator();
            _simulator.Visible = _showConsoleWindow;
            _simulator.EnableAutomaticSafeboot = bootSafeMode;
            _simulator.NetworkPort = GetPortFromInstrumentAddress(_address.ToString());
            _simulator.ForceSafeBoot = bootSafeMode;

            string rootDir = _simulator.GetSimulatorRootDirectory(_SIMULATOR_DIRECTORY);
            if (cleanReboot)
            {
                SetCleanBootMarker(rootDir);
            }
            _simulator.StartSimulatorFromDirectory(rootDir);
        }

        /// <summary>
        /// The model is marked Initiating with the message before shutdown, so the link handler
        /// keeps the message. A failure shows the error and a hint, and then the model is still
        /// reset. The values are set again afterwards so any connection events during shutdown do
        /// not leave them changed.
        /// </summary>
        private void DoExit(string message = "Rebooting simulator...")
        {
            try
            {
                Model.ConnectionState = ConnectionState.Initiating;
                Model.BootingMessage = message;
                StopInstrumentActivitiesBeforeReboot();
                _simulator.ExitAllRunningSimulators();
                _simulator.Dispose();
                // Fixed pause after disposing the simulator, before the caller starts a new one.
                System.Threading.Thread.Sleep(2000);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString(), "Simulator", MessageBoxButtons.OK, MessageBoxIcon.Error);
                MessageBox.Show("Use the Details tab in Windows Task Manager to find and terminate any processes named \"Instrument.exe\"",
                    "Simulator", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            Model.BootingMessage = message;
            Model.ConnectionState = ConnectionState.Initiating;
            Model.IsInSafeMode = false;
            Model.StartupExitCodes = "";
            OnStatusUpdate();
        }

        /// <summary>
        /// Does nothing if the instrument is not past Initiating. The script stops standby, polls
        /// until StandbyState is None, kills activities and waits. Its exit code is ignored, so the
        /// reboot continues either way.
        /// </summary>
        private void StopInstrumentActivitiesBeforeReboot()
        {
            using (var instrumentRun = new InstrumentRun(_address))
            {
                if (instrumentRun.ConnectionData.State <= ConnectionState.Initiating) { return; }

                var commands = new StringBuilder();
                commands.AppendLine("standby k");
                commands.AppendLine("WHILE -c1200 %S{StandbyState}<>\"None\" DO WAIT -i 0.1");
                commands.AppendLine("Kill a -w");
                commands.AppendLine("Wait 1 -i");

                ExitCode exitCode;
                instrumentRun.TryRunCommand(commands.ToString(), 12000, out exitCode);
            }
        }

        /// <summary>
        /// Allows an unlocked tray, persists TrayLoaded=-1 and raises the TrayJammed status, in
        /// that order, in one command.
        /// </summary>
        public async Task<ExitCode> SimulateJammedTray()
        {
            ExitCode exitCode = ExitCode.CommandNotFoundError;
            await Task.Factory.StartNew(() =>
            {
                var instrumentRun = new InstrumentRun(_address);
                string command = "config [Pos]HandlingUnlockedTray=true\n" +
                                 "StatusFile TrayLoaded=-1 -vi\n" +
                                 "Status TrayJammed=true -vb";
                instrumentRun.TryRunCommand(command, 10000, out exitCode);
            });
            return exitCode;
        }

		public async Task<ExitCode> SimulateBreakIntoHotelAtNextMovement(bool on)
        {
            ExitCode exitCode = ExitCode.CommandNotFoundError;
            await Task.Factory.StartNew(() =>
            {
                var instrumentRun = new InstrumentRun(_address);
                instrumentRun.TryRunCommand(
                    FormattableString.Invariant($"Status {"SimulatorBreakIntoHotel"}={(on ? _TRUE : _FALSE)} -vb"),
                    10000,
                    out exitCode);
            });
            return exitCode;
        }

        /// <summary>
        /// The option indexes the character string, so 0 gives 'A', 2 gives 'B' and 3 gives
        /// "BufferSelector -c3 -p\nBufferSelector C -p". Options below 0 or above 4 make Substring
        /// throw. RunCommand lets instrument errors propagate to the caller.
        /// </summary>
        private void DoSetupBufferSelectorOption(int bufferSelectorOption)
        {
            const string bufferNameCharacters = @"AABCD"; //C is the starting position with A-B-C-D buffers
            var command = string.Format("BufferSelector -c{0} -p\nBufferSelector {1} -p", bufferSelectorOption, bufferNameCharacters.Substring(bufferSelectorOption, 1));

            using (var instrumentRun = new InstrumentRun(_address))
            {
                instrumentRun.RunCommand(command, 900000);
            }
        }

        /// <summary>
        /// Builds the new configuration, sets the buffer selector and sets the hotel size, and then
        /// reboots with a wipe. The reinstall uses this new SimulatorConfig.
        /// </summary>
        private void DoSetupInstrumentConfiguration(InstrumentTypeId typeId)
        {
            // It is important to prepare the configuration settings BEFORE reboot as some configurations
            // set settings in the config part of the startup script
            Model.ConnectionState = ConnectionState.Initiating;
            Model.UpdateInstrumentType(typeId);
            SimulatorConfig = new SimulatorConfigBuilder()
                .WithInstrumentType(typeId)
                .Build();

            DoSetupBufferSelectorOption(typeId.DefaultBufferSelectorOptions());
            HotelHandler.SetupHotelSize(typeId);
            RebootAndResetToDefaultState();
        }

        /// <summary>
        /// Declared async void, so callers cannot await it. Unknown is rejected before any work
        /// starts.
        /// </summary>
        public async void SetupInstrumentConfiguration(InstrumentTypeId typeId)
        {
            if (typeId == InstrumentTypeId.Unknown)
            {
                throw new ArgumentOutOfRangeException("typeId");
            }

            await Task.Factory.StartNew(() =>
            {
                DoSetupInstrumentConfiguration(typeId);
            });
        }

        /// <summary>
        /// The configuration and SimPrep.seq change only after the buffer command succeeds, because
        /// RunCommand throws first. An InstrumentErrorException becomes its exit code, and other
        /// exceptions are rethrown to the awaiting caller.
        /// </summary>
        public async Task<ExitCode> SetBufferSelectorOption(int bufferSelectorOption)
        {
            try
            {
                await Task.Factory.StartNew(() =>
                {
                    DoSetupBufferSelectorOption(bufferSelectorOption);
                    SimulatorConfig.BufferSelectorOptions = bufferSelectorOption;

                    // Also replace Simprep with the new buffer selector config
                    UpdateSimulatorPreparation(SimulatorConfig);
                });
            }
            catch (InstrumentErrorException e)
            {
                return e.ExitCode;
            }
            return ExitCode.NoError;
        }

        /// <summary>
        /// Returns the worker task directly. For example, 'B' sends "BufferSelector B -p".
        /// </summary>
        public Task<ExitCode> SetBufferPosition(char buffer)
        {
            var newTask = Task.Factory.StartNew(() =>
            {
                var exitCode = ExitCode.CommandNotFoundError;
                var command = string.Format("BufferSelector {0} -p", buffer);

                var instrumentRun = new InstrumentRun(_address);
                instrumentRun.TryRunCommand(command, 900000, out exitCode);

                return exitCode;
            } );

            return newTask;
        }


        /// <summary>
        /// AllAlerts sets two ignore dates and returns the second exit code. Otherwise Desorb maps
        /// to Desorb, DesorbAndSanitize to Sanitize and every other reminder to Service, and both
        /// Date and IgnoreDate get the run date as yyyyMMdd.
        /// </summary>
        public async Task<ExitCode> SimulateRunDate(ScheduledReminder tool, DateTime runDate)
        {
            ExitCode exitCode = ExitCode.CommandNotFoundError;
            await Task.Factory.StartNew(() =>
            {
                var instrumentRun = new InstrumentRun(_address);

                //setting both in case the operator enabled the "ignore option" of one of the alerts
                if (tool == ScheduledReminder.AllAlerts)
                {
                    string cmdStandby = FormattableString.Invariant($"UsageLog -vd {"Schedule.CompressorStartsDuringStandbyIgnoreDate"}={runDate:yyyyMMdd}");
                    instrumentRun.TryRunCommand(cmdStandby, 10000, out exitCode);

                    string cmdVacuum = FormattableString.Invariant($"UsageLog -vd {"Schedule.VacuumPumpStartsIgnoreDate"}={runDate:yyyyMMdd}");
                    instrumentRun.TryRunCommand(cmdVacuum, 10000, out exitCode);

                    return;
                }

                string baseInstrumentKey;
                switch (tool)
                {
                    case ScheduledReminder.Desorb:
                        baseInstrumentKey = "Desorb";
                        break;
                    case ScheduledReminder.DesorbAndSanitize:
                        baseInstrumentKey = "Sanitize";
                        break;
                    default:
                        baseInstrumentKey = "Service";
                        break;
                }

                string command = string.Format(CultureInfo.InvariantCulture,
                    "UsageLog Schedule.{0}Date={1:yyyyMMdd} -vd\n" +
                    "UsageLog Schedule.{0}IgnoreDate={1:yyyyMMdd} -vd",
                    baseInstrumentKey, runDate);
                instrumentRun.TryRunCommand(command, 10000, out exitCode);
            });
            return exitCode;
        }

        /// <summary>
        /// Uses local time. The Desorb and Sanitize ignore dates go one day back, and the Service
        /// and OS-update ignore dates go seven days back.
        /// </summary>
        public async Task<ExitCode> ResetAllIgnoreReminderDates()
        {
            ExitCode exitCode = ExitCode.CommandNotFoundError;
            await Task.Factory.StartNew(() =>
            {
                var instrumentRun = new InstrumentRun(_address);
                DateTime oneDayAgo = DateTime.Now.Subtract(new TimeSpan(1, 0, 0, 0));
                DateTime oneWeekAgo = DateTime.Now.Subtract(new TimeSpan(7, 0, 0, 0));

                string command = FormattableString.Invariant(
                    $"UsageLog -vd {"Schedule.DesorbIgnoreDate"}={oneDayAgo:yyyyMMdd} {"Schedule.SanitizeIgnoreDate"}={oneDayAgo:yyyyMMdd} {"Schedule.ServiceIgnoreDate"}={oneWeekAgo:yyyyMMdd} {"Schedule.ServiceOsUpdateIgnoreDate"}={oneWeekAgo:yyyyMMdd}");

                instrumentRun.TryRunCommand(command, 10000, out exitCode);
            });
            return exitCode;
        }

        /// <summary>
        /// The new state is the opposite of the model's current flag. The persisted flag changes
        /// only when the command reports no error, so SimPrep.seq keeps the version the instrument
        /// actually accepted.
        /// </summary>
        public async Task<ExitCode> ToggleValidInstrumentOsVersion()
        {
            ExitCode exitCode = ExitCode.CommandNotFoundError;

            bool newIsVersionValid = !Model.IsOsVersionValid;
            string useVersion = newIsVersionValid ? "0.0.13" : "0.0.8";
            // Clear the ignore date in case version was valid and ignore date has been set 
            await Task.Factory.StartNew(() =>
            {
                var instrumentRun = new InstrumentRun(_address);
                string command = FormattableString.Invariant($"Status {"VersionOsBuild"}={useVersion}\nUsageLog -z {"Schedule.ServiceOsUpdateIgnoreDate"}=");
                instrumentRun.TryRunCommand(command, 10000, out exitCode);
            });

            if (!exitCode.IsError)
            {
                Properties.Settings.Default.IsOsVersionValid = newIsVersionValid;
            }

            return exitCode;
        }

        /// <summary>
        /// Below 25 hours the value is sent in seconds, so 90 minutes gives "5400s". From 25 hours
        /// up it is sent as rounded hours with no suffix, so 30 hours gives "30". Math.Round rounds
        /// halves to even. The StandbyTime config is then set to an empty value.
        /// </summary>
        public async Task<ExitCode> SimulateRemainingStandbyTime(TimeSpan remainingTime)
        {
            ExitCode exitCode = ExitCode.CommandNotFoundError;
            await Task.Factory.StartNew(() =>
            {
                var instrumentRun = new InstrumentRun(_address);
                string timeArgument;
                if(remainingTime < TimeSpan.FromHours(25))
                {
                    timeArgument = FormattableString.Invariant($"{Math.Round(remainingTime.TotalSeconds, 0)}s");
                }
                else
                {
                    timeArgument = Math.Round(remainingTime.TotalHours, 0).ToString(NumberFormatInfo.InvariantInfo);
                }

                string command = FormattableString.Invariant($"Standby s -m{timeArgument}\nConfig [Config]StandbyTime=");
                instrumentRun.TryRunCommand(command, 10000, out exitCode);
            });
            return exitCode;
        }

        /// <summary>
        /// Shelf 1 means the upper shelf and any other number means the lower shelf. The
        /// configuration and SimPrep.seq are updated whatever the command returns.
        /// </summary>
        public async Task<ExitCode> LoadReagA(int shelf, bool reagALoaded)
        {
            ExitCode exitCode = ExitCode.CommandNotFoundError;
            await Task.Factory.StartNew(() =>
            {
                var instrumentRun = new InstrumentRun(_address);
                string keyName = shelf == 1 ? "TrayReagAOnUpperShelf" : "TrayReagAOnLowerShelf";
                string command = "statusFile -vb " + keyName + "=" + StatusKey.BoolToString(reagALoaded);
                instrumentRun.TryRunCommand(command, 10000, out exitCode);

                if (shelf == 1)
                {
                    SimulatorConfig.ReagAOnUpperShelf = reagALoaded;
                }
                else
                {
                    SimulatorConfig.ReagAOnLowerShelf = reagALoaded;
                }

                UpdateSimulatorPreparation(SimulatorConfig);
            });
            return exitCode;
        }

        /// <summary>
        /// When enabling, shelf 1 and then shelf 2 are locked, each only while no error has
        /// occurred. The on/off reboot runs in every case, and the last exit code is returned.
        /// </summary>
        public async Task<ExitCode> LockAndChangeRackAutomatically(bool enable)
        {
            ExitCode exitCode = ExitCode.CommandNotFoundError;
            await Task.Factory.StartNew(() =>
            {
                var instrumentRun = new InstrumentRun(_address);
                string command = "config [Pos]ReagentRackIdSensorsMissing=" + StatusKey.BoolToString(enable);
                instrumentRun.TryRunCommand(command, 10000, out exitCode);

                // Note: SimulatorConfig is updated independent of weather command worked = simulates manual physical change
                SimulatorConfig.LockAndChangeRackAutomatically = enable;
                
                // Also replace Simprep with the new rack lock config
                UpdateSimulatorPreparation(SimulatorConfig);
            });

            if (enable)
            {
                // Lock upper and lower shelf
                if (!exitCode.IsError)
                {
                    exitCode = await LockRacks(1, true, true);
                }
                if (!exitCode.IsError)
                {
                    exitCode = await LockRacks(2, true, true);
                }
            }

            // Ready to use new config
            RebootAsOnOff();
            return exitCode;
        }

        /// <summary>
        /// Locking both racks gives the unlocked flag false and the tray-on-shelf flag true. If
        /// either rack stays unlocked, the unlocked flag is true and the tray flag is false. The
        /// model is updated before the command runs, whatever its result.
        /// </summary>
        public async Task<ExitCode> LockRacks(int shelf, bool lockSamplePlate, bool lockReagentRack)
        {
            ExitCode exitCode = ExitCode.CommandNotFoundError;
            await Task.Factory.StartNew(() =>
            {
                var instrumentRun = new InstrumentRun(_address);
                string keyNameSP = shelf == 1 ? "TraySampleRackLockedUpperShelf" : "TraySampleRackLockedLowerShelf";
                string keyNameRR = shelf == 1 ? "TrayReagentRackLockedUpperShelf" : "TrayReagentRackLockedLowerShelf";
                string keyNameMissing = shelf == 1 ? "SimulatorHasUnlockedRackOnUpperShelf" : "SimulatorHasUnlockedRackOnUpperLower";
                string keyNameTrayOnShelf = shelf == 1 ? "TrayOnUpperShelf" : "TrayOnLowerShelf";

                // Note: This is a fake change - all other keys and states are left unchanged - since it is used for special tests only
                string command = "Status -vb " +
                    keyNameSP + "=" + StatusKey.BoolToString(lockSamplePlate) + " " +
                    keyNameRR + "=" + StatusKey.BoolToString(lockReagentRack) + " " +
                    keyNameMissing + "=" + StatusKey.BoolToString(!lockReagentRack || !lockSamplePlate) + " " +
                    keyNameTrayOnShelf + "=" + StatusKey.BoolToString(lockSamplePlate & lockReagentRack);

                // Save locked state to Model
                if (shelf == 1)
                {
                    Model.Hotel.UpperSamplePlateLocked = lockSamplePlate;
                    Model.Hotel.UpperReagentRackLocked = lockReagentRack;
                }
                else
                {
                    Model.Hotel.LowerSamplePlateLocked = lockSamplePlate;
                    Model.Hotel.LowerReagentRackLocked = lockReagentRack;
                }
                instrumentRun.TryRunCommand(command, 10000, out exitCode);
            });
            return exitCode;
        }

        /// <summary>
        /// Exit and restart the simulator, enabling or disabling the Simulator Console Window.
        /// </summary>
        /// <param name="showSimulatorConsoleWindow">Specifies whether the simulator console window is enabled or not.</param>
        public void ChangeConsoleWindowSettingAndReboot(bool showSimulatorConsoleWindow)
        {
            // Reboots with the new console setting, out of safe mode, and writes the clean-reboot
            // marker.
            DoReboot(showSimulatorConsoleWindow, false, true);
        }

        /// <summary>
        /// The marker file is written to the root directory before the reboot, and the preparation
        /// script reacts to a file of this name.
        /// </summary>
        public void RebootAsOnOff()
        {
            var markerFile = Path.Combine(RootDirectory, _PowerOnOffMarkerFileName);
            File.WriteAllText(markerFile, "PowerOnOff", Encoding.UTF8);

            DoReboot(null, false, true);
        }

        /// <summary>
        /// The given exit-code list is written to a file in the root directory, then the simulator
        /// reboots cleanly.
        /// </summary>
        public void RebootWithStartupFailures(string startupExitCodeList)
        {
            File.WriteAllText(Path.Combine(RootDirectory, "SimulatedStartupErrors.txt"), startupExitCodeList);
            
            DoReboot(null, false, true);
        }

        public void RebootInSafeMode()
        {
            DoReboot(null, true, true);
        }

        /// <summary>
        /// No clean-reboot marker is written here, unlike the other reboot methods.
        /// </summary>
        public void RebootAsAfterProgramUpdate()
        {
            DoReboot(null, false, false);
        }

        /// <summary>
        /// Stops, wipes and reinstalls, then writes the marker and starts. The marker must come
        /// after InstallSimulator, because the wipe deletes the root directory.
        /// </summary>
        public async void RebootAndResetToDefaultState()
        {
            await Task.Factory.StartNew(() =>
            {
                DoExit("Rebooting simulator...");
                InstallSimulator(SimulatorConfig, false, true);

                // Signal to flash manager that power on/off interruption is simulated
                var markerFile = Path.Combine(RootDirectory, _PowerOnOffMarkerFileName);
                File.WriteAllText(markerFile, "PowerOnOff", Encoding.UTF8);

                DoStartSimulator(null, false, true);
            });
        }

        #endregion

        #region Cleanup simulator

        /// <summary>
        /// Dispose(false) returns straight away, so finalization releases nothing.
        /// </summary>
        ~SimulatorManager()
        {
            Dispose(false);
        }

        /// <summary>
        /// Only explicit disposal releases resources. A null _simulator means disposal has already
        /// run.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (!disposing) { return; }
            if (_simulator == null) { return; }

            _monitor.Dispose();
            _loadedRackMonitor.Dispose();
            _simulator.ExitAllRunningSimulators();
            _simulator.Dispose();
            _simulator = null;
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        #endregion

        #region Instrument option settings

        /// <summary>
        /// Update the option to close the chip hatch automatically: config [Simulator]DockCheckChipDoor
        /// </summary>
        public async void CommitCloseChipHatchSetting()
        {
            // The value sent is the opposite of the property, so CloseChipHatchAutomatically true
            // sends DockCheckChipDoor=false. Declared async void, so the result is discarded.
            await Task.Factory.StartNew(() =>
            {
                ExitCode exitCode = ExitCode.CommandNotFoundError;

                using (var instrumentRun = new InstrumentRun(_address))
                {
                    string setting = CloseChipHatchAutomatically ? _FALSE : _TRUE;
                    instrumentRun.TryRunCommand(
                        FormattableString.Invariant($"config [Simulator]DockCheckChipDoor={setting}"),
                        10000,
                        out exitCode);
                }
            });
        }

        #endregion 

        #region Simulate instrument breakdown

        /// <summary>
        /// Kills the degasser server and then sets its status text. Only the second command's exit
        /// code is returned.
        /// </summary>
        public async Task<ExitCode> DegasserTimeoutFast()
        {
            ExitCode exitCode = ExitCode.CommandNotFoundError;
            await Task.Factory.StartNew(() =>
            {
                using (var instrumentRun = new InstrumentRun(_address))
                {
                    instrumentRun.TryRunCommand("kill DegasServer", 10000, out exitCode);
                    instrumentRun.TryRunCommand(
                        string.Format("Status -vs {0}=\"Could not reach pressure before timeout\"", "DegassingUnit"),
                        10000,
                        out exitCode);
                }
            });
            return exitCode;
        }

        /// <summary>
        /// Starts degassing and then writes the simulator data value for each type. Types not
        /// listed keep the first value.
        /// </summary>
        public async Task<ExitCode> DegasserTimeoutThorough()
        {
            ExitCode exitCode = ExitCode.CommandNotFoundError;
            await Task.Factory.StartNew(() =>
            {
                using (var instrumentRun = new InstrumentRun(_address))
                {
                    instrumentRun.TryRunCommand("Degas 1", 10000, out exitCode);
                    string newDataValue = ($"0x40");
                    switch (Model.InstrumentTypeId)
                    {
                        case InstrumentTypeId.Solrato1kPlus:
                            newDataValue = ($"0x00");
                            break;
                        case InstrumentTypeId.Solrato8K:
                        case InstrumentTypeId.Solrato8KModel2018:
                        case InstrumentTypeId.Solrato8kPlus:
                            newDataValue = ($"0x40");
                            break;
                    }
                    instrumentRun.TryRunCommand(
                        string.Format("Config {0}={1}", "[Simulator]DegasserStatusData", newDataValue),
                        10000,
                        out exitCode);
                }
            });
            return exitCode;
        }


        /// <summary>
        /// Kills the compressor server and sets the starts-per-hour status. Only the last exit code
        /// is returned, so an earlier failure is not reported.
        /// </summary>
        public async Task<ExitCode> CompressorLeakageFast()
        {
            ExitCode exitCode = ExitCode.CommandNotFoundError;
            await Task.Factory.StartNew(() =>
            {
                using (var instrumentRun = new InstrumentRun(_address))
                {
                    const string killCompr = "kill ComprServer";

                    instrumentRun.TryRunCommand(killCompr, 10000, out exitCode);
                    instrumentRun.TryRunCommand(
                        "Status -vd PressureCompressorStartsPerHourDuringStandby=3600",
                        10000,
                        out exitCode);
                }
            });
            return exitCode;
        }

        /// <summary>
        /// Starts the compressor, sets a leakage value and enters standby. Only the third command's
        /// exit code is returned.
        /// </summary>
        public async Task<ExitCode> CompressorLeakageThorough()
        {
            ExitCode exitCode = ExitCode.CommandNotFoundError;
            await Task.Factory.StartNew(() =>
            {
                using (var instrumentRun = new InstrumentRun(_address))
                {
                    instrumentRun.TryRunCommand("Compr -a", 10000, out exitCode);
                    instrumentRun.TryRunCommand("Config [Simulator]PressureLeakage=0.01", 10000, out exitCode);
                    instrumentRun.TryRunCommand("Standby S", 10000, out exitCode);
                }
            });
            return exitCode;
        }

        /// <summary>
        /// Kills the same server as CompressorLeakageFast but sets the vacuum pump starts status
        /// instead.
        /// </summary>
        public async Task<ExitCode> VacuumLeakageFast()
        {
            ExitCode exitCode = ExitCode.CommandNotFoundError;
            await Task.Factory.StartNew(() =>
            {
                using (var instrumentRun = new InstrumentRun(_address))
                {
                    const string killCompr = "kill ComprServer";

                    instrumentRun.TryRunCommand(killCompr, 10000, out exitCode);
                    instrumentRun.TryRunCommand(
                        "Status -vd VacuumPumpStartsPerHour=3600",
                        10000,
                        out exitCode);
                }
            });
            return exitCode;
        }

        public async Task<ExitCode> VacuumLeakageThorough()
        {
            ExitCode exitCode = ExitCode.CommandNotFoundError;
            await Task.Factory.StartNew(() =>
            {
                using (var instrumentRun = new InstrumentRun(_address))
                {
                    instrumentRun.TryRunCommand("Compr -a", 10000, out exitCode);
                    instrumentRun.TryRunCommand("Config [Simulator]VacuumLeakage=0.01", 10000, out exitCode);
                }
            });
            return exitCode;
        }

        /// <summary>
        /// Sets a fixed vacuum data value in the simulator config. ResetAllAlerts clears it again.
        /// </summary>
        public async Task<ExitCode> VacuumMeasurementError()
        {
            ExitCode exitCode = ExitCode.CommandNotFoundError;
            await Task.Factory.StartNew(() =>
            {
                using (var instrumentRun = new InstrumentRun(_address))
                {
                    instrumentRun.TryRunCommand("Config [Simulator]VacuumData=-1.5", 10000, out exitCode);
                }
            });
            return exitCode;
        }

        /// <summary>
        /// Empties the four simulator config values the breakdown methods set, then kills and
        /// restarts the servers. Only the final command's exit code is returned.
        /// </summary>
        public async Task<ExitCode> ResetAllAlerts()
        {
            ExitCode exitCode = ExitCode.CommandNotFoundError;
            await Task.Factory.StartNew(() =>
            {
                using (var instrumentRun = new InstrumentRun(_address))
                {
                    instrumentRun.TryRunCommand("Config [Simulator]VacuumData=", 10000, out exitCode);
                    instrumentRun.TryRunCommand("Config [Simulator]DegasserStatusData=", 10000, out exitCode);
                    instrumentRun.TryRunCommand("Config [Simulator]PressureLeakage=", 10000, out exitCode);
                    instrumentRun.TryRunCommand("Config [Simulator]VacuumLeakage=", 10000, out exitCode);

                    const string killDegas = "kill DegasServer";
                    const string killCompr = "kill ComprServer";
                    instrumentRun.TryRunCommand(killDegas, 10000, out exitCode);
                    instrumentRun.TryRunCommand(killCompr, 10000, out exitCode);
                    instrumentRun.TryRunCommand("Degas 1", 10000, out exitCode);
                    instrumentRun.TryRunCommand("Vacuum 0", 10000, out exitCode);
                    instrumentRun.TryRunCommand("Compr -a", 10000, out exitCode);
                }
            });
            return exitCode;
        }
        /// <summary>
        /// Invariant formatting keeps the decimal point fixed, so noise 0.5 is sent as "noise=0.5"
        /// in any culture.
        /// </summary>
        public async Task<ExitCode> SetSensorgramDisturbances(double noise, double drift)
        {
            ExitCode exitCode = ExitCode.CommandNotFoundError;
            await Task.Factory.StartNew(() =>
            {
                using (var instrumentRun = new InstrumentRun(_address))
                {
                    instrumentRun.TryRunCommand(FormattableString.Invariant($"SimSensorgram noise={noise} drift={drift}"), 10000, out exitCode);
                }
            });
            return exitCode;
        }
        #endregion
    }

}
