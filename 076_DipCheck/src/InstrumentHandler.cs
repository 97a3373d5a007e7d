/*
 * Connects to an instrument through a persistent link created in the constructor and keeps the
 * connection progress in UsedSettings.FetchStateOnData, reporting each change through
 * StateChanged. When the link reports Online, initialization runs in the background. It reads
 * status and config values into the settings, fetches Ifc data, and then picks a detector-specific
 * handler based on the detector type that was read. The public command, binning and row methods
 * delegate to that handler, so callers wait for the Finished state (or AllConfigSettingsLoaded)
 * before using them. Raw commands go through the link's queue, and its Ready event moves the state
 * to Finished or InstrumentError.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Threading;
using Microsoft.VisualBasic;
using System.Collections;

namespace DipCheck
{
    /// <summary>
    /// Owns the instrument link it creates and releases it in Dispose.
    /// </summary>
    [System.CLSCompliant(false)]
    public class InstrumentHandler : IDisposable
    {
        #region Members

        /// <summary>
        /// A field rather than an auto-property because ChangeBinning passes it by ref, so the
        /// specific handler can change or replace the Settings instance.
        /// </summary>
        private Settings myUsedSettings;

        public Settings UsedSettings
        {
            get { return myUsedSettings; }
            set { myUsedSettings = value; }
        }

        private Form _ownerForm;
        private string _instrumentType;
        private bool _sendReadyFlag = true;
        private Task<IfcData> _fetchIfcDataTask;
        /// <summary>
        /// Taken from Global once at construction; both the persistent link and every one-shot
        /// InstrumentRun in the fetch methods use this same address.
        /// </summary>
        private Solrato.InstrumentCommunication.InstrumentAddress _useInstrumentAddress;
        /// <summary>
        /// Replaced with a fresh instance on each initialization, so IsCorrectlyConnected checks
        /// the mapping state of the latest connection.
        /// </summary>
        private InstrumentValueMapper _instrumentValueMapper = new InstrumentValueMapper();
        /// <summary>
        /// Null until initialization recognises the detector type. Methods that check for null fall
        /// back to binning 1 or an identity row mapping; the others dereference it directly and
        /// throw NullReferenceException before then.
        /// </summary>
        private IInstrumentSpecific myInstrumentSpecificHandler = null;

        #endregion

        #region Constructor

        /// <summary>
        /// Settings is created first because the link's state handlers write into UsedSettings. The
        /// link is assigned through the _spotMapLinkJack setter, which subscribes its events before
        /// Connect is called, so no state change from connecting is missed.
        /// </summary>
        public InstrumentHandler(Form ownerForm, InitMode initMode)
        {
            UsedSettings = new Settings(initMode);
            _useInstrumentAddress = Global.InstrumentConnectionAdress;
            _spotMapLinkJack = new Solrato.InstrumentCommunication.InstrumentLink(Dispatcher.CurrentDispatcher, false);
            _spotMapLinkJack.Connect(_useInstrumentAddress);
        }

        #endregion

        /// <summary>
        /// Returns the detector-view command list when detectorMode is true and the dip-check list
        /// otherwise. An empty list is treated as failure and raises ArgumentException instead of
        /// being returned.
        /// </summary>
        public ArrayList GetCommando(bool detectorMode)
        {

            ArrayList commandList;

            if (detectorMode)
                commandList = myInstrumentSpecificHandler.GetCommandoDipDetectorView(UsedSettings);
            else
                commandList = myInstrumentSpecificHandler.GetCommandoDipCheck(UsedSettings);

            if (commandList.Count == 0)
            {
                throw new System.ArgumentException("Failed to generetae instrument commands");
            }

            return commandList;

        }

        public string GetCommand(string command)
        {
            return myInstrumentSpecificHandler.GetCommand(command);
        }

        public string GetSetIntensityCommando(string intensityToSet)
        {
            return myInstrumentSpecificHandler.GetSetIntensityCommando(intensityToSet);
        }

        public string GetDetectorViewMonitorCommand()
        {
            return myInstrumentSpecificHandler.GetDetectorViewMonitorCommand(UsedSettings);
        }


        /// <summary>
        /// Forwards only when a specific handler exists; Information.IsNothing is the Visual Basic
        /// null test.
        /// </summary>
        public void Close(object sender)
        {
            if (!Information.IsNothing(myInstrumentSpecificHandler))
                myInstrumentSpecificHandler.Close(sender);
        }

        /// <summary>
        /// Sends the command through the persistent link's queue rather than a one-shot
        /// InstrumentRun, so its completion comes back through _spotMapLinkJack_Ready.
        /// </summary>
        public void SetConfigParameter(string command)
        {
            _spotMapLinkJack.QueueCommand(command);
        }

        /// <summary>
        /// The specific handler may update or replace the settings through the ref argument.
        /// StateChanged is then raised with the unchanged current state so listeners can refresh
        /// for the new binning.
        /// </summary>
        public void ChangeBinning(int binning)
        {
            myInstrumentSpecificHandler.ChangeBinning(binning, ref myUsedSettings);

            if (StateChanged != null)
            {
                StateChanged(UsedSettings.FetchStateOnData);
            }
        }

        /// <summary>
        /// 1 is the value reported before any detector-specific handler exists.
        /// </summary>
        public int GetBinning()
        {
            if (myInstrumentSpecificHandler == null)
                return 1;

            return myInstrumentSpecificHandler.GetBinning();
        }

        public void ChangeAdCount(int adCount)
        {
            return;
        }

        public void AddAndSelectRows(Settings settings)
        {
            if (myInstrumentSpecificHandler != null)
                myInstrumentSpecificHandler.AddAndSelectRows(settings);
        }

        /// <summary>
        /// Before a handler exists, detector and logical rows are treated as identical, and
        /// GetDetectorRow below does the same in the other direction.
        /// </summary>
        public int GetLogicalRow(int detectorRow)
        {
            if (myInstrumentSpecificHandler == null)
                return detectorRow;

            return myInstrumentSpecificHandler.GetLogicalRow(detectorRow);
        }

        public int GetDetectorRow(int logicalRow)
        {
            if (myInstrumentSpecificHandler == null)
                return logicalRow;

            return myInstrumentSpecificHandler.GetDetectorRow(logicalRow);
        }

        /// <summary>
        /// Returns false and shows one message box when any check fails. If no extra detail was
        /// set, only the connection message is shown; for missing parameters it shows
        /// "InstrumentError" followed by the missing-values text.
        /// </summary>
        public bool IsCorrectlyConnected(Form window)
        {
            string connectionMessage = "";
            string[] extraMessages = new string[] { "" };
            if (!IsCorrectlyConnected(ref connectionMessage, ref extraMessages))
            {
                if (extraMessages[0].Length == 0)
                {
                    MessageBox.Show(connectionMessage, "DipCheckMessages", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    MessageBox.Show(connectionMessage + " " + string.Join(", ", extraMessages), "DipCheckMessages", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// The checks run in order: link exists, link is Online, initialization Finished, all
        /// required values mapped. The first failure decides the message. extraMessages is reset to
        /// one empty element so the caller's extraMessages[0] test always has an element to read.
        /// </summary>
        private bool IsCorrectlyConnected(ref string connectionMessage, ref string[] extraMessages)
        {
            connectionMessage = "InstrumentError";
            extraMessages = new string[] { "" };

            if (SpotMapLinkJack == null)
            {
                connectionMessage = "NoConnectionWithInstrument";
                return false;
            }

            if (SpotMapLinkJack.ConnectionState != Solrato.InstrumentCommunication.ConnectionState.Online)
            {
                connectionMessage = "NoConnectionWithInstrument";
                return false;
            }

            if (UsedSettings.FetchStateOnData != FetchState.Finished)
            {
                connectionMessage = "InitiatingNotFinished";
                return false;
            }

            if (!_instrumentValueMapper.IsAllMapped)
            {
                extraMessages[0] = "Instrument parameters missing: " + _instrumentValueMapper.GetMissingValues();
                return false;
            }

            // No missing values
            return true;
        }

        #region Instrument link handling

        /// <summary>
        /// Read-only public access to the current link.
        /// </summary>
        public Solrato.InstrumentCommunication.InstrumentLink SpotMapLinkJack
        {
            get
            {
                Solrato.InstrumentCommunication.InstrumentLink ret = _spotMapLinkJack;
                return ret;
            }
        }

        /// <summary>
        /// The setter moves the three event subscriptions from the old link to the new one, so a
        /// replaced link no longer calls into this object. Removal works with freshly built
        /// delegates because delegates compare equal by target and method. Synchronized locks the
        /// instance while the swap runs.
        /// </summary>
        private Solrato.InstrumentCommunication.InstrumentLink _spotMapLinkJack
        {
            get
            {
                return __spotMapLinkJack;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                var eventHandler_ConnectionStateChanged = new Solrato.InstrumentCommunication.EventArgs.ConnectionStateChangedEventHandler(_spotMapLinkJack_ConnectionStateChanged);
                var eventHandler_Output = new Solrato.InstrumentCommunication.EventArgs.OutputEventHandler(_spotMapLinkJack_Output);
                var eventHandler_Ready = new Solrato.InstrumentCommunication.EventArgs.ReadyEventHandler(_spotMapLinkJack_Ready);
                if (__spotMapLinkJack != null)
                {
                    __spotMapLinkJack.ConnectionStateChanged -= eventHandler_ConnectionStateChanged;
                    __spotMapLinkJack.Output -= eventHandler_Output;
                    __spotMapLinkJack.Ready -= eventHandler_Ready;
                }
                __spotMapLinkJack = value;
                if (__spotMapLinkJack != null)
                {
                    __spotMapLinkJack.ConnectionStateChanged += eventHandler_ConnectionStateChanged;
                    __spotMapLinkJack.Output += eventHandler_Output;
                    __spotMapLinkJack.Ready += eventHandler_Ready;
                }
            }
        }

        private Solrato.InstrumentCommunication.InstrumentLink __spotMapLinkJack;

        /// <summary>
        /// Maps each link state to a FetchState, stores it in UsedSettings and raises StateChanged
        /// with it. The Online case also records the instrument type and id before starting
        /// initialization.
        /// </summary>
        private async void _spotMapLinkJack_ConnectionStateChanged(object sender, Solrato.InstrumentCommunication.EventArgs.ConnectionStateChangedEventArgs e)
        {
            switch (e.State)
            {
                case Solrato.InstrumentCommunication.ConnectionState.Offline:
                    UsedSettings.FetchStateOnData = FetchState.OffLine;
                    if (StateChanged != null)
                    {
                        StateChanged(FetchState.OffLine);
                    }

                    break ;

                case Solrato.InstrumentCommunication.ConnectionState.Initiating:
                    UsedSettings.FetchStateOnData = FetchState.Initiate;
                    if (StateChanged != null)
                    {
                        StateChanged(FetchState.Initiate);
                    }

                    break;

                case Solrato.InstrumentCommunication.ConnectionState.Online:
                    UsedSettings.FetchStateOnData = FetchState.Working;
                    if (StateChanged != null)
                    {
                        StateChanged(FetchState.Working);
                    }

                    // The instrument type is kept in the field and also copied into the settings
                    // as ProcessingUnit.
                    _instrumentType = e.InstrumentType;
                    UsedSettings.ProcessingUnit = _instrumentType;
                    UsedSettings.InstrumentId = e.InstrumentId.ToString();

                    // The handler is async void, so exceptions escaping it cannot be caught by the
                    // caller. InitializeInstrumentConnection catches everything itself for that
                    // reason. Finished is raised after the await unless initialization failed
                    // and set InitiatingFailed, which is then raised instead.
                    await InitializeInstrumentConnection(UsedSettings);

                    if (UsedSettings.FetchStateOnData != FetchState.InitiatingFailed)
                        UsedSettings.FetchStateOnData = FetchState.Finished;
                    if (StateChanged != null)
                    {
                        StateChanged(UsedSettings.FetchStateOnData);
                    }

                    break;

                case Solrato.InstrumentCommunication.ConnectionState.CommunicationFailure:
                    UsedSettings.FetchStateOnData = FetchState.InitiatingFailed;
                    if (StateChanged != null)
                    {
                        StateChanged(FetchState.InitiatingFailed);
                    }

                    break ;

            }
        }

        /// <summary>
        /// The order of steps matters. The parameters come first because they set DetectorType,
        /// which chooses the specific handler. The handler must be created and given Init before
        /// ChangeBinning. Each blocking instrument call runs through Task.Run so the calling thread
        /// is not held while the instrument answers.
        /// </summary>
        private async Task InitializeInstrumentConnection(Settings settings)
        {
            try
            {
                await Task.Run(() => FetchInitialInstrumentParameters(myUsedSettings));

                IfcData ifcData = await Task.Run(() => FetchIfcData());
                UsedSettings.IfcData = ifcData;

                // A DetectorType that failed to parse becomes Undefined and lands in the else
                // branch. Its DipCheckException is caught below and leaves the state at
                // InitiatingFailed.
                if (settings.DetectorType == DetectorType.Imse)
                {
                    UsedSettings.UserDefinedRowsInstrumentType = "GALLAVIK";
                    myInstrumentSpecificHandler = new JackIMSEInstrumentHandler();
                }
                else if (settings.DetectorType == DetectorType.Theo)
                {
                    UsedSettings.UserDefinedRowsInstrumentType = "JACK";
                    myInstrumentSpecificHandler = new JackInstrumentHandler();
                }
                else
                {
                    throw new DipCheckException("Unknown or unsupported detector type");
                }

                myInstrumentSpecificHandler.Init(settings);

                // The pixel count is queried only in detector mode; in other modes Pixels is left
                // as it is.
                if (settings.InitMode == InitMode.DetectorMode)
                {
                    int pixels = await Task.Run(() => FetchNumberOfDetectorPixels());
                    settings.Pixels = pixels;
                }

                // The AdRowWidth value read from the instrument config is used as the initial
                // binning.
                myInstrumentSpecificHandler.ChangeBinning(settings.AdRowWidth, ref settings);

                settings.FetchStateOnData = FetchState.Finished;

                // Raised only when every step succeeded, before the Online branch raises
                // StateChanged with Finished.
                AllConfigSettingsLoaded?.Invoke();
            }

            catch (Solrato.InstrumentCommunication.InstrumentErrorException ex)
            {
                // Instrument errors are turned into readable text from the exit code and the type
                // of the connected instrument.
                settings.FetchStateOnData = FetchState.InitiatingFailed;
                var instrumentType = _spotMapLinkJack.ConnectionData.InstrumentType;
                var message = ExitCodeMessage.GenerateErrorMessage(ex.ExitCode, instrumentType);
                MessageBox.Show(message, "DipCheck Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            catch (DipCheckException ex)
            {
                // Detection failures raised here, such as missing values or an unsupported
                // detector type, show only their own message.
                settings.FetchStateOnData = FetchState.InitiatingFailed;
                MessageBox.Show(ex.Message, "DipCheck Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            catch (Exception ex)
            {
                // Any other failure shows the full exception text including the stack trace, and
                // the state is still set to InitiatingFailed.
                settings.FetchStateOnData = FetchState.InitiatingFailed;
                MessageBox.Show(ex.ToString(), "DipCheck Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Registers one setter per instrument key, runs a single two-line status/config command,
        /// and lets the mapper apply each value found in the output to settings. If any required
        /// key is absent, it throws DipCheckException listing them. VersionDetectionPGM is
        /// registered through AddOptionalMapKey rather than AddMapKey.
        /// </summary>
        private void FetchInitialInstrumentParameters(Settings settings)
        {
            _instrumentValueMapper = new InstrumentValueMapper();

            // The invariant format keeps integer parsing independent of the user's regional
            // settings.
            NumberFormatInfo numberFormat = NumberFormatInfo.InvariantInfo;

            // An unrecognised detector type becomes Undefined instead of throwing, so the failure
            // shows up later as an unsupported detector type.
            _instrumentValueMapper.AddMapKey("DetectorType", (Settings s, string v) => {
                if (Enum.TryParse(v,out DetectorType dType))
                {
                    s.DetectorType = dType;
                }
                else
                {
                    s.DetectorType = DetectorType.Undefined;
                }
            });
            _instrumentValueMapper.AddMapKey("[Detection]AdCount", (Settings s, string v) => s.AdConverters = Convert.ToInt32(v, numberFormat));
            // CalibRows is kept as raw strings, for example "3,7" becomes { "3", "7" }.
            _instrumentValueMapper.AddMapKey("[Detection]CalibRows", (Settings s, string v) => s.CalibRows = v.Split(','));
            _instrumentValueMapper.AddMapKey("[Detection]AdCutLimit", (Settings s, string v) => s.AdCutLimit = Convert.ToInt32(v, numberFormat));
            _instrumentValueMapper.AddMapKey("[Detection]NormalizeLowPixel", (Settings s, string v) => s.DetectorPixelMin = Convert.ToInt32(v, numberFormat));
            _instrumentValueMapper.AddMapKey("[Detection]NormalizeHighPixel", (Settings s, string v) => s.DetectorPixelMax = Convert.ToInt32(v, numberFormat));
            _instrumentValueMapper.AddMapKey("[Detection]AdRowWidth", (Settings s, string v) => s.AdRowWidth = Convert.ToInt32(v, numberFormat));
            _instrumentValueMapper.AddMapKey("[Detection]AdCycle", (Settings s, string v) => s.AdCycle = Convert.ToInt32(v, numberFormat));
            _instrumentValueMapper.AddMapKey("[Detection]AdScans", (Settings s, string v) => s.AdScans = Convert.ToInt32(v, numberFormat));
            _instrumentValueMapper.AddMapKey("[Detection]LedLastCurrent", (Settings s, string v) => s.LedLastCurrent = Convert.ToInt32(v, numberFormat));
            // SetFPGA is read as hexadecimal, for example "1F" gives 31.
            _instrumentValueMapper.AddMapKey("[Detection]SetFPGA", (Settings s, string v) => s.SetFPGA = Convert.ToInt32(v, 16));
            _instrumentValueMapper.AddMapKey("DetectorRowMin", (Settings s, string v) => s.DetectorRowMin = Convert.ToInt32(v, numberFormat));
            _instrumentValueMapper.AddMapKey("DetectorRowMax", (Settings s, string v) => s.DetectorRowMax = Convert.ToInt32(v, numberFormat));
            _instrumentValueMapper.AddOptionalMapKey("VersionDetectionPGM", (Settings s, string v) => s.VersionDetectionPgm = Convert.ToInt32(v, numberFormat));

            using (var instrumentRun = new Solrato.InstrumentCommunication.InstrumentRun(_useInstrumentAddress))
            {
                string output = instrumentRun.RunCommand("status DetectorType DetectorRowMin DetectorRowMax VersionDetectionPGM -i\n" +
                                                    "config [Detection] AdCount CalibRows AdCutLimit NormalizeLowPixel NormalizeHighPixel AdRowWidth AdCycle AdScans LedLastCurrent SetFPGA", 10000);

                _instrumentValueMapper.MapInstrumentOutput(settings, output);
            }

            if (!_instrumentValueMapper.IsAllMapped)
            {
                throw new DipCheckException("The following instrument values where not found: " + _instrumentValueMapper.GetMissingValues());
            }
        }

        /// <summary>
        /// Runs a one-shot "Ifc Data" command and parses its output with IfcDataReader. Any
        /// exception reaches the catch blocks of InitializeInstrumentConnection.
        /// </summary>
        private IfcData FetchIfcData()
        {
            IfcData ifcData;
            using (var instrumentRun = new Solrato.InstrumentCommunication.InstrumentRun(_useInstrumentAddress))
            {
                string ifcDataOutput = instrumentRun.RunCommand("Ifc Data", 10000);
                var ifcDataReader = new IfcDataReader();
                ifcData = ifcDataReader.ReadInstrumentData(ifcDataOutput);
            }

            return ifcData;
        }

        /// <summary>
        /// Counts the values in one row of raw data. On any exception it shows the error and
        /// returns 136.
        /// </summary>
        private int FetchNumberOfDetectorPixels()
        {
            try
            {
                using (var instrumentRun = new Solrato.InstrumentCommunication.InstrumentRun(_useInstrumentAddress))
                {
                    string[] output = instrumentRun.RunCommand("rawdata 5 -u -n", 10000).Split('\n');

                    string dataStr = "";
                    int posEqualSign;
                    // Lines before the first line containing '=' are skipped. That line starts the
                    // data with the text after '='. Later lines without '=' are appended, and
                    // later lines with '=' are ignored. For example, "row=1 2 3" followed by "4 5"
                    // gives 5 values.
                    foreach (string row in output)
                    {
                        posEqualSign = row.IndexOf('=');
                        if ((posEqualSign == -1) && !string.IsNullOrWhiteSpace(dataStr))
                        {
                            dataStr = dataStr + " " + row;
                            continue;
                        }
                        else if ((posEqualSign != -1) && string.IsNullOrWhiteSpace(dataStr))
                        {
                            dataStr = row.Substring(posEqualSign + 1);
                        }
                    }

                    int rowLen = dataStr.Split(" ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries).Length;

                    // A count of exactly 135 is reported as 136, the same value returned below
                    // when reading fails.
                    if (rowLen == 135 & rowLen == 135)
                        rowLen = rowLen + 1;
                    return rowLen;
                }
            }
            catch(Exception ex)
            {
                ExceptionMessage.Show(ex);
                return 136;
            }
        }

        private void _spotMapLinkJack_Output(object sender, Solrato.InstrumentCommunication.EventArgs.OutputEventArgs e)
        {
        }
        /// <summary>
        /// Handles completion of a queued link command. It first copies a completed Ifc task result
        /// into the settings if none is stored yet. An error exit code sets InstrumentError and
        /// shows the decoded message; any other exit code sets Finished. Exceptions are shown here
        /// rather than thrown back into the link's event raising.
        /// </summary>
        private void _spotMapLinkJack_Ready(object sender, Solrato.InstrumentCommunication.EventArgs.ReadyEventArgs e)
        {
            try
            {
                if ((UsedSettings.IfcData == null) && (_fetchIfcDataTask != null) && (_fetchIfcDataTask.IsCompleted))
                {
                    UsedSettings.IfcData = _fetchIfcDataTask.Result;
                }

                if (e.ExitCode.IsError)
                {
                    UsedSettings.FetchStateOnData = FetchState.InstrumentError;
                    if (StateChanged != null)
                    {
                        StateChanged(FetchState.InstrumentError);
                    }

                    string instrumentType = _spotMapLinkJack.ConnectionData.InstrumentType;
                    MessageBox.Show(ExitCodeMessage.GenerateErrorMessage(e.ExitCode, instrumentType), 
                        "InstrumentError", MessageBoxButtons.OK, 
                        MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    UsedSettings.FetchStateOnData = FetchState.Finished;
                    if (StateChanged != null)
                    {
                        StateChanged(FetchState.Finished);
                    }
                }

            }
            catch (Exception ex)
            {
                ExceptionMessage.Show(ex);
            }
        }

        #endregion

        /// <summary>
        /// Releases the Ifc fetch task, if any, and the instrument link.
        /// </summary>
        public void Dispose()
        {
            _fetchIfcDataTask?.Dispose();

            _spotMapLinkJack?.Dispose();
            __spotMapLinkJack?.Dispose();
        }

        #region AsyncResults

        /// <summary>
        /// Carries the new FetchState. It is raised by the link state and Ready handlers and by
        /// ChangeBinning. Inside InitializeInstrumentConnection the state changes without it; the
        /// Online branch raises it after the await.
        /// </summary>
        public delegate void StateChangedEventHandler(FetchState state);
        public event StateChangedEventHandler StateChanged;

        /// <summary>
        /// Raised once for each successful initialization; a failed one raises only StateChanged
        /// with InitiatingFailed.
        /// </summary>
        public delegate void AllConfigSettingsLoadedEventHandler();
        public event AllConfigSettingsLoadedEventHandler AllConfigSettingsLoaded;

        #endregion
    }
}
