using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;

using Solrato.InstrumentCommunication.EventArgs;
using Solrato.InstrumentCommunication.Trace;

namespace Solrato.InstrumentCommunication.Deployment
{
	public class Deployer: IDisposable
	{
		/// <summary>
		/// Timeout the deployer will wait extra except the explicitly set command timeout 
		/// when waiting for the Link thread to reach the first ready state.
		/// Deployer setting of the command timeouts doesn't contain any time to establish the
		/// serial/network connection or waiting in the command queue.
		/// </summary>
		private const int TIMEOUT_OFFSET = 2000;

		/// <summary>
		/// Base value for exit codes that this class creates itself from
		/// InstrumentCommunicationExitCodes.
		/// </summary>
		private const ushort EXIT_CODE_BASE = 65000;

		/// <summary>
		/// Progress shares, in percent, of the fixed steps. They are added up in DeployFirmware
		/// before the byte based copy progress.
		/// </summary>
		private const int	 Progress_DeleteBinFilesPercent      = 2; 
		private const int	 Progress_RebootPercent              = 10;
		private const int	 Progress_DeployPreparationCommands  = 5;
		private const int	 Progress_FlashFPGAPercent 			 = 70;

		private Connection _connection;
		private Log _log = new Log();
		private Stopwatch _stopwatch = new Stopwatch(); 
		private Thread _thread;
		private DeployerPersistentState _persistentState = new DeployerPersistentState();

		public Deployer(Connection useConnection)
		{
			_connection = useConnection;
			Instrument = new DeployerInstrumentInformation();
		}

		~Deployer()
		{
			// The finalizer only disposes while a thread reference exists. Dispose clears that
			// reference only after a successful join.
			if (_thread != null)
			{
				Dispose();
			}
		}

		public event EventHandler<DeploymentReadyEventArgs> DeploymentReady;
		public event EventHandler<DeploymentWarningEventArgs> DeploymentWarning;
		public event EventHandler<ProgressReportEventArgs> Progress;

		public bool IsBusy
		{ get {
				if (_thread == null)
                {
					return false;
                }
				return _thread.IsAlive;
		  }
		}
		public DeployerInstrumentInformation Instrument { get; private set; }

		/// <summary>
		/// Filename of the deployment logfile
		/// </summary>
		public string DeploymentLogFileName
		{
			get
			{
				if (_log == null)
                {
					return null;
                }
				return _log.FileName;
			}
		}

		/// <summary>
		/// The AssemblyFileVersion as set by: [assembly: AssemblyFileVersion] custom attribute.
		/// </summary>
		internal string AssemblyFileVersion
        {
			get
            {
				object[] customAttributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false);
				if (customAttributes.Length > 0)
				{
					var versionAttr = (AssemblyFileVersionAttribute)customAttributes[0];
					if (versionAttr.Version != "")
						return versionAttr.Version;
				}
				// Falls back to the assembly file name when the attribute is missing or empty.
				return Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().CodeBase);
			}
		}

		/// <summary>
		/// Wraps the Connection.Address property.
		/// Getting the Connection.Address can have a side effect (and return null), if the connection get lost.
		/// This wrapper will throw an InstrumentCommunicationException.ConnectionLost exception, 
		/// if the Connection.Address is null, to simplify the dealing with lost connections.
		/// </summary>
		private InstrumentAddress InstrumentAddressOrThrowConnectionLost
		{
			get
			{
				var address = _connection.Address;
				if (address == null)
					throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.ConnectionLost);
				return address;
			}
		}

		private void ConnectLink(InstrumentLink link)
        {
			// The address wrapper throws ConnectionLost before any connect attempt if the
			// connection is already gone.
			link.Connect(InstrumentAddressOrThrowConnectionLost);
			int waitCount = 0;
			while(! link.IsConnected())
            {
				// Waits about 100 × 5 ms, roughly half a second, for the link to come online
				// before giving up.
				if (waitCount++ > 100)
				{
					throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.TimeoutWaitingForLinkOnline);
				}

				Thread.Sleep(5);
			}
        }

		/// <summary>
		/// Report the deployer progress (precentage completed) to the client in the ProgressReport event.
		/// </summary>
		/// <param name="percentCompleted">A value between 0 and 100</param>
		internal void ReportProgress(int percentCompleted)
		{
			// The lock serialises progress events from the background binary task, the data file
			// loop and the reboot progress task.
			lock (this)
			{
				_log.WriteLine("Progress - {0}", percentCompleted);
				var progress = Progress;
				if (progress != null)
				{
					progress(this, new ProgressReportEventArgs(percentCompleted));
				}
			}
		}

		/// <summary>
		/// Check if the client wants to ignore this warning.
		/// 
		/// If the client wants to ignore the warning, it will set DeploymentWarningEventArgs.IgnoreWarning to true.
		/// If the client doesn't care about this specific warning, it will leave DeploymentWarningEventArgs.IgnoreWarning as false.
		/// </summary>
		private bool IsWarningIgnored(
			DeploymentWarnings warningId,
			object[] arguments,
			string message)
		{
			var warningEventHandler = DeploymentWarning;
			// With no handler attached, every warning aborts the deployment.
			if (warningEventHandler == null)
			{
				return false;
			}

			// A new args object goes to all handlers. Whatever IgnoreWarning holds after the last
			// handler runs is the decision.
			var args = new DeploymentWarningEventArgs(warningId, arguments, message);
			warningEventHandler(this, args);

			return args.IgnoreWarning;
		}

		/// <summary>
		/// If deployment has completed, trig a notification to the client about the exit code / result.
		/// </summary>
		/// <param name="state"></param>
		/// <param name="exitCode"></param>
		private void ReportDeploymentReady(
			DeployerState state,
			ExitCode exitCode,
			string errorMessage)
		{
			lock (this)
			{
				// Ensures the client gets exactly one DeploymentReady per state, even though
				// DeployFirmware and its callers' finally blocks both try to report.
				if (state.IsReadyReportedToClient)
                {
					return;
                }

				var eventHandler = DeploymentReady;
				// Without a subscriber nothing is reported, and the flag is not set either.
				if (eventHandler == null)
                {
					return;
                }

				// Successful results never carry an error message.
				if (! exitCode.IsError)
				{
					errorMessage = "";
				}

				state.IsReadyReportedToClient = true;
				eventHandler(this, new DeploymentReadyEventArgs(exitCode, errorMessage));
			}
		}

		/// <summary>
		/// Prepare the backup dir, if it doesn't exist - create it.
		/// </summary>
		/// <param name="copyOfBackupDirectory">The path to the backup folder where the configuration file is backup'ed.</param>
		private void PrepareBackupDirectory(string copyOfBackupDirectory)
		{
			try
			{
				if (! Directory.Exists(copyOfBackupDirectory))
				{
					Directory.CreateDirectory(copyOfBackupDirectory);
				}
			}
			catch(Exception ex)
			{
				_log.WriteLine("**Failed to create backup directory: {0} - Exception: {1}", copyOfBackupDirectory, ex.ToString());
				// The failure code is stored on the connection before rethrowing, so the reason is
				// still visible after the exception has been turned into a generic exit code.
				_connection.LastConnectionFailureExitCode = new ExitCode(EXIT_CODE_BASE, (int)InstrumentCommunicationExitCodes.CreateConfigBackupDirectory);
				throw;
			}
		}

		/// <summary>
		/// Open/start a new log session meant for one deployment/connection session.
		/// 
		/// Since the logfilename can depend on variables provided by the instrument 
		/// (i.e. instrument type, instrument id), this method will be called after the 
		/// instrument has been identified, but before any deployment activity.
		/// </summary>
		/// <param name="state">State with the deployment settings and environment variables</param>
		private void StartNewLogSession(DeployerState state)
		{
			// Colons are stripped from the address before it is used in file names. Example: an
			// address "COM3:" would give Port "COM3".
			var port = InstrumentAddressOrThrowConnectionLost.ToString();
			port = port.Replace(":", "");
			state.EnvironmentVariables.Set("Port", port);
			state.EnvironmentVariables.Set("InstrumentType", _connection.ConnectionData.InstrumentType);
			var logfileName = state.EnvironmentVariables.ExpandVariablesForFileName(state.Settings.DeploymentLogFile);

			bool createNewLog = true;
			// The same log file is reused when its expanded name has not changed. StartNewLog is
			// still called either way.
			if (_log.IsEnabled && _log.FileName.Equals(logfileName))
            {
				createNewLog = false;
            }

			if (createNewLog)
            {
				_log = new Log(logfileName, MyTrace.Deployment.Tracer, null);
			}

			_log.StartNewLog(state.Settings.DeploymentLogSize);

			_log.WriteLine("AssemblyFileVersion: {0}", AssemblyFileVersion);
			_log.WriteLine("Settings:\r\n---------\r\n  {0}\r\n",
				state.Settings.ToString(state.EnvironmentVariables).Replace("\n", "\r\n  "));

			string reason;
			InstrumentCommunicationExitCodes reasonCode;
			// Settings are validated only after the log exists, so a bad configuration is still
			// written to the log.
			if (! state.Settings.ValidateDeploymentSettings(state.EnvironmentVariables, out reason, out reasonCode))
			{
				throw new DeploymentException(reason, reasonCode);
			}
		}

		/// <summary>
		/// Wait for a link to finish a command. Collect exitcode/error message.
		/// Output is processed and logged.
		/// </summary>
		/// <param name="link"></param>
		/// <param name="timeoutMilliseconds"></param>
		/// <param name="taskDescription"></param>
		/// <param name="returnedExitCode"></param>
		/// <param name="returnedErrorMessage"></param>
		private bool TryWaitForLinkAndDecodeErrors( 
			InstrumentLink link, 
			int timeoutMilliseconds,
			string taskDescription,
			InstrumentCommunicationExitCodes timeoutErrorCode,
			out ExitCode returnedExitCode,
			out string returnedErrorMessage)
		{
			var waitTimer = new Stopwatch();
			waitTimer.Start();
			returnedExitCode = new ExitCode();
			returnedErrorMessage = "";

			_log.WriteLine("  W. ->{0} - Start wait", taskDescription);
			try
			{
				// The wait gets TIMEOUT_OFFSET on top of the command timeout. Example: 1000 ms for
				// the config version query waits up to 3000 ms.
				link.ReadyWaitHandle.WaitOne(timeoutMilliseconds + TIMEOUT_OFFSET);

				// A link that is still busy after the wait is reported as timed out with the
				// caller's timeout code. It is not treated as a failure of the command itself.
				if (link.IsBusy)
				{
					returnedExitCode = new ExitCode(EXIT_CODE_BASE, (uint)timeoutErrorCode);
					returnedErrorMessage = string.Format("{0} - Timeout", taskDescription);
					return false;
				}

				var exitCode = link.LastExitCode;
				// Lost and aborted commands both become ConnectionLost exceptions, so callers do
				// not handle them as ordinary command errors.
				if (exitCode.IsConnectionLost ||
					exitCode.IsAborted)
                {
					throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.ConnectionLost);
                }
				else if (exitCode.IsError)
				{
					returnedErrorMessage = string.Format("{0} - Failure: {1}", taskDescription, exitCode.ToString());
					returnedExitCode = exitCode;
					return false;
				}
			}
			finally
			{
				// The finally block logs the wait even when ConnectionLost is thrown. The exit
				// code then still has its empty initial value.
				_log.WriteLine("  W. <-{0} - Finished wait, ExitCode: {1}, #{2}s", 
					taskDescription, returnedExitCode.ToString(), 1e-3 * waitTimer.ElapsedMilliseconds);
			}

			return true;
		}

		/// <summary>
		/// Wait for a link to finish a command. Collect exitcode/error message.
		/// Output is processed and logged.
		/// </summary>
		/// <param name="link"></param>
		/// <param name="timeoutMilliseconds"></param>
		/// <param name="taskDescription"></param>
		private void WaitForLinkAndHandleErrors(
			DeployerState state,
			InstrumentLink link,
			int timeoutMilliseconds,
			string taskDescription,
			InstrumentCommunicationExitCodes timeoutErrorCode)
		{
			string errorMessage;
			ExitCode failureExitCode;
			if( ! TryWaitForLinkAndDecodeErrors(
				link, 
				timeoutMilliseconds,
				taskDescription,
				timeoutErrorCode,
				out failureExitCode,
				out errorMessage))
			{
				state.FailureExitCode = failureExitCode;
				_log.WriteLine("**{0}", errorMessage);
				throw new Exception(errorMessage);
			}
		}

		/// <summary>
		/// Digest and decode an exception. The returnedExitCode will be the most 
		/// relevant ExitCode linked to this exception.
		/// </summary>
		/// <param name="ex"></param>
		/// <param name="returnedErrorMessage"></param>
		/// <param name="returnedExitCode"></param>
		private void DecodeException(Exception ex, out string returnedErrorMessage, out ExitCode returnedExitCode)
		{
			// Only a direct AggregateException is unwrapped, and only one level. Subclasses and
			// nested aggregates are decoded as they stand.
			if (typeof(AggregateException) == ex.GetType() && ex.InnerException != null) {
				ex = ex.InnerException;
			}

			var deployerEx = ex as InstrumentCommunicationException;
			if (deployerEx != null)
			{
				returnedErrorMessage = string.Format("InstrumentCommunicationException: {0}", deployerEx.Message);
				// The conversion favours ConnectionLost, so a lost connection is reported in
				// preference to the exception's own code.
				returnedExitCode = deployerEx.ToExitCodeFavourConnectionLost();
				_log.WriteLine("**{0}; ExitCode: {1}", returnedErrorMessage, returnedExitCode.ToString());
				if (deployerEx.InnerException != null)
				{
					_log.WriteLine("  InnerException: {0}",deployerEx.InnerException.ToString());
				}
			}
			else
			{
				var deplymentEx = ex as DeploymentException;
				if (deplymentEx != null)
				{
					returnedErrorMessage = deplymentEx.Message;
					_log.WriteLine("**DeploymentException: \"{0}\" ExitCode: {1}", deplymentEx.Message, deplymentEx.ExitCode.ToString());
					returnedExitCode = deplymentEx.ExitCode;
				}
				else
				{
					returnedErrorMessage = ex.Message;
					returnedExitCode = new ExitCode(EXIT_CODE_BASE, (int)InstrumentCommunicationExitCodes.UnexpectedExceptionInDeployer);
					_log.WriteLine("**Unexpected exception {0}; ExitCode: {1}", ex.ToString() ,returnedExitCode.ToString());
				}
			}
		}

		/// <summary>
		/// Make sure that all tasks are done. Prevents applications from accessing other links at the same time.
		/// 
		/// Collects and logs all exceptions.
		/// </summary>
		private void CleanupAfterTasks(List<Task> startedTasks, DeployerState state)
        {
			if (startedTasks == null || startedTasks.Count == 0)
            {
				return;
            }

			var waitTimer = new Stopwatch();
			waitTimer.Start();
			try
			{
				_log.WriteLine("->CleanupAfterTasks ------------------------------------------ ");
				// Waits for every task, including ones whose results were never read, so no link
				// is still active when the caller goes on. Each failure is decoded, and the last
				// one decoded becomes FailureExitCode.
				Task.WaitAll(startedTasks.ToArray());
			}
			catch (AggregateException ex)
			{
				foreach (var e in ex.Flatten().InnerExceptions)
				{
					string errorMessage;
					ExitCode exitCode;
					DecodeException(e, out errorMessage, out exitCode);
					if (state != null)
					{
						state.FailureExitCode = exitCode;
					}
				}
			}
			finally 
			{
				_log.WriteLine("<-CleanupAfterTasks ------------------------------------------ #{0}s", 1e-3 * waitTimer.ElapsedMilliseconds);
			}

			// The list is only cleared after a completed wait, so it cannot be cleaned up twice.
			startedTasks.Clear();
		}

		/// <summary>
		/// Reboot the instrument.
		/// Ignores any failures like "unknown command" or "ConnectionLost", if the connection is lost, the reset was successful.
		/// It is harmless if the instrument doesn't have reset support.
		/// </summary>
		private void Reboot(DeployerState state)
		{
			_log.WriteLine("->Reboot");
			try
			{
				using (var link = new InstrumentLink())
				{
					ConnectLink(link);
					ExitCode exitCode;
					var rebootCommand = "reset -mr";
					if (state.HardRebootNeeded)
                    {
						rebootCommand = "reset";
                    }
					// "reset -mr" is the default, and "reset" is used after an FPGA flash. When
					// the first command fails for any reason other than a lost connection, plain
					// "reset" is tried once.
					if (!link.TryRunCommand(rebootCommand, 20000, out exitCode))
					{
						if (exitCode.IsConnectionLost)
						{ 
							// this is fine.
						}
						else
						{ 
							// Now, try again using alternative reset command.
							_log.WriteLine("**\"reset -mr\" failed, ExitCode: {0}, retry using older reset", exitCode.ToString());
							link.TryRunCommand("reset", 20000, out exitCode);
							// Ignores any failures
						}
					}
					// A lost connection after the reset command counts as a successful reboot. Any
					// other outcome keeps RebootNeeded set.
					if (exitCode.IsConnectionLost)
					{
						state.RebootNeeded = false; // Successful reboot
						state.PersistentState.RebootCount++;
					}
				}
			}
			catch(Exception ex)
            {
				_log.WriteLine("**Ignoring exception: {0}", ex.ToString());
            }
			_log.WriteLine("<-Reboot");
		}

		/// <summary>
		/// Set the status %DeployEnabled=false so that instruments 
		/// with VersionPolicy=MustBeIdentical can't interfer.
		/// Ignores any problems, just a best effort try-once operation.
		/// </summary>
		private void DisableFirmwareUpdatesByOthers(DeployerState state)
        {
			// Only policies above MustBeIdentical take the DeployBusy flag.
			if (state.Settings.VersionPolicy <= VersionPolicy.MustBeIdentical)
            {
				return; 
            }
			// After a failed run the flag is not set.
			if (state.FailureExitCode.IsError)
            {
				return;
            }
			_log.WriteLine("->DisableFirmwareUpdatesByOthers");
			try
			{
				using (var link = new InstrumentLink())
				{
					ConnectLink(link);
					// DeployBusy is set to true at once. An instrument side background shell sets
					// it back to false after a 20 s wait, so other clients see the flag only for
					// that window.
					link.QueueCommand("status -vb DeployBusy=true");
					ExitCode exitCode;
					if (! link.TryRunCommand("shell -b shell -w20 status -vb DeployBusy=false", 20000, out exitCode))
					{
						if (! exitCode.IsConnectionLost)
						{
							_log.WriteLine("**Failed to disable deploy, ExitCode: {0}", exitCode.ToString());
						}
					}
				}
			}
			catch(Exception ex)
			{
				_log.WriteLine("**Ignoring exception: {0}", ex.ToString());
			}
			finally
			{
				_log.WriteLine("<-DisableFirmwareUpdatesByOthers");
			}
		}

		/// <summary>
		/// On the Atom2010 system we are required to set the clock before deployment, or the file system updates may fail.
		/// The instrument command "DateTime" can be used to set the instruments clock.
		/// 
		/// In addition to setting the correct time, it is also useful to get timestamps from the instruments for exact error source tracking.
		/// </summary>
		private void SynchronizeInstrumentTime()
        {
			const string logPrefix = "> SIT. ";
			var totalTimer = new Stopwatch();
			totalTimer.Start();

			try
			{
				_log.WriteLine("{0}->SynchroinzeInstrumentTime", logPrefix);
				using (var link = new InstrumentLink())
				{
					ConnectLink(link);
					var time = DateTime.Now;

					ExitCode exitCode;
					if (! link.TryRunCommand(
						string.Format("DateTime -q -n{0:0000}-{1:00}-{2:00};{3:00}:{4:00}:{5:00}", 
						time.Year, time.Month, time.Day, time.Hour, time.Minute, time.Second),
						7000,
						out exitCode))
					{
						if (exitCode.IsConnectionLost)
                        {
							return;
                        }
						var failureMassage = "Failed to synchronize instrument time";
						_log.WriteLine("{0}**{1} ExitCode: {2}", logPrefix, failureMassage, exitCode.ToString());
						throw new DeploymentException(failureMassage, exitCode);
					}
				}
			}
			finally
			{
				_log.WriteLine("{0}<-SynchroinzeInstrumentTime #{1}s", logPrefix, 1e-3 * totalTimer.ElapsedMilliseconds);
			}
		}

		/// <summary>
		/// The safeboot counter is removed since we are unsure what a system does with a safeboot counter.
		/// Different firmware versions may handle it in different ways.
		/// So just remove the safeboot counter to avoid accidentaly triggering safe boot.
		/// </summary>
		private void RemoveSafeBootCounter()
		{
			const string logPrefix = "> RSB. ";
			var totalTimer = new Stopwatch();
			totalTimer.Start();

			try
			{
				_log.WriteLine("{0}->RemoveSafeBootCounter", logPrefix);
				using (var link = new InstrumentLink())
				{
					ConnectLink(link);
					var time = DateTime.Now;

					ExitCode exitCode;
					if (!link.TryRunCommand(
						"del -q -i %Flash%SafeBoot.cnt",
						4000,
						out exitCode))
					{
						if (exitCode.IsConnectionLost)
						{
							return;
						}
						else if (exitCode.Equals((int)ExitCodeGroupId.SpecialServices, (int)ExitCodeSpecialServicesGroupExitCodes.FileNotFound, (int)TraceableExitCodeInt.Error))
						{
							_log.WriteLine("{0}No safeboot counter present.", logPrefix);
						}
						else
						{
							_log.WriteLine("{0}**Del %Flash%safeBoot.cnt failure: {1} --- Ignored", logPrefix, exitCode.ToString());
						}

						// this is also fine.
					}
					else
					{
						_log.WriteLine("{0}Removed safeboot counter to avoid accidentaly triggering safe boot.", logPrefix);
					}
				}
			}
			finally
			{
				_log.WriteLine("{0}<-RemoveSafeBootCounter #{1}s", logPrefix, 1e-3 * totalTimer.ElapsedMilliseconds);
			}
		}

		/// <summary>
		/// Download a file from a stream to the given file name on the instrument.
		/// </summary>
		/// <param name="link"></param>
		/// <param name="stream"></param>
		/// <param name="fileNameOnInstrument"></param>
		private void DownloadFile(string taskId, InstrumentLink link, Stream stream, string fileNameOnInstrument, bool isTextFile)
		{
			var timer = new Stopwatch();
			timer.Start();
			try
			{
				_log.WriteLine("{0}->Downloading {1}", taskId, fileNameOnInstrument);
				ExitCode exitCode;
				if (!link.TryDownloadFileToInstrument(stream, fileNameOnInstrument, isTextFile, 32000, out exitCode))
				{
					if (exitCode.IsConnectionLost)
                    {
						throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.ConnectionLost);
                    }
					var failureMassage = string.Format("Failed to download {0}", fileNameOnInstrument);
					_log.WriteLine("{0}**{1} ExitCode: {2}", taskId, failureMassage, exitCode.ToString());
					throw new DeploymentException(failureMassage, exitCode);
				}
			}
			finally
			{
				_log.WriteLine("{0}<-Downloading #{1}s", taskId, 1e-3 * timer.ElapsedMilliseconds);
			}
		}

		/// <summary>
		/// Parse and get the version and instrument id from the config backup ini file.
		/// </summary>
		/// <param name="fileName"></param>
		/// <param name="version"></param>
		/// <returns></returns>
		private bool TryGetConfigBackupFileVersion(string fileName, out uint configInstrumentId, out UInt32 version)
        {
			// Matches a [Config] section at the start of a line and scans its lines until the next
			// section header. It captures Version= and InstrumentId= wherever they appear in that
			// section, ignoring case.
			var parseVersionRegex = new Regex(@"^\[Config][\r\n]*((^\s*Version=(?<version>\d+)|^\s*InstrumentId=(?<instrumentId>\d+)|^[^\[].*)[\r\n]*)*",
				RegexOptions.Multiline | RegexOptions.IgnoreCase | RegexOptions.CultureInvariant | RegexOptions.Compiled);

			version = 0;
			configInstrumentId = 0;
			if (!File.Exists(fileName))
				return false;

			// The backup is written as UTF-16 by BackupConfigFile. Hand-edited files in
			// Windows-1252 are accepted through the second parse below.
			var configText = File.ReadAllText(fileName, Encoding.Unicode);
			var parseResult = parseVersionRegex.Match(configText);

			if (parseResult.Success)
			{
				var matchGroup = parseResult.Groups["instrumentId"];
				if (matchGroup.Success)
				{
					// An id that is not a number reads as 0, and an id of 0 is treated as "any
					// instrument" by the caller.
					if (!uint.TryParse(matchGroup.Value, out configInstrumentId))
                    {
						configInstrumentId = 0;
                    }
				}
				matchGroup = parseResult.Groups["version"];
				if (matchGroup.Success)
				{
					// A backup without a valid Version counts as not available, whatever the
					// instrument id says.
					if (uint.TryParse(matchGroup.Value, out version))
						return true;
				}
			}

			// Check ANSI encoded file
			configText = File.ReadAllText(fileName, Encoding.GetEncoding(1252));
			parseResult = parseVersionRegex.Match(configText);
			if (parseResult.Success)
			{
				var matchGroup = parseResult.Groups["instrumentId"];
				if (matchGroup.Success)
				{
					if (!uint.TryParse(matchGroup.Value, out configInstrumentId))
						configInstrumentId = 0;
				}
				matchGroup = parseResult.Groups["version"];
				if (matchGroup.Success)
				{
					if (uint.TryParse(matchGroup.Value, out version))
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Unconditionally download the Config.ini from the instrument and save the result to the path/file in the backupFile parameter.
		/// </summary>
		/// <param name="state"></param>
		/// <param name="backupFile"></param>
		/// <param name="link"></param>
		private void BackupConfigFile(DeployerState state, string taskId, string backupFile, InstrumentLink link)
		{
			var timer = new Stopwatch();
			timer.Start();
			try
			{
				_log.WriteLine("{0}->BackupConfigFile \"{1}\"", taskId, backupFile);
				link.Clear();
				ExitCode exitCode;
				string response;
				// A failed read is only logged. The backup file is still overwritten with whatever
				// response was captured.
				if (link.TryRunCommand("config -a", 7000, out exitCode, out response))
				{
				}
				else
				{ 
					_log.WriteLine("{0}**Failed to backup the config file, ExitCode: {1}", taskId, exitCode.ToString());
					//  Well at least we tried...
				}

				//  ... note: line can be prepended with a space  
				var reg = new Regex(@"^\s*", 
					RegexOptions.Multiline | RegexOptions.Compiled);
				// Leading whitespace is removed from each line so the [Config] regex anchored at
				// line start can parse the backup later.
				response = reg.Replace(response, ""); // Removes the leading whitespace of each line
				using (var writer = new StreamWriter(backupFile, false, Encoding.Unicode))
				{
					writer.Write(response);
				}
			}
			finally
			{
				_log.WriteLine("{0}<-BackupConfigFile #{1}s", taskId, 1e-3 * timer.ElapsedMilliseconds);
			}
		}

		/// <summary>
		/// Restores the config file on the instrument by downloading the backup file
		/// and apply it using the Config -l command.
		/// </summary>
		/// <param name="state"></param>
		/// <param name="backupFile"></param>
		private void RestoreConfigFile(DeployerState state, string backupFile)
		{
			const string logPrefix = "> RCF. ";
			var timer = new Stopwatch();
			timer.Start();
			try
			{
				_log.WriteLine("{0}->RestoreConfigFile \"{1}\"", logPrefix, backupFile);
				using (var link = new InstrumentLink())
				{
					ConnectLink(link);
					ResourceBooker resourceBooker;
					// When exclusive system access cannot be claimed, the restore is skipped
					// without error, and the instrument keeps its current config.
					if (! ResourceBooker.TryClaimExclusiveSystemAccess(state, InstrumentAddressOrThrowConnectionLost, _log, out resourceBooker))
                    {
						_log.WriteLine("{0}**Cannot restore configuration, system is busy", logPrefix);
						return;
                    }
					using (resourceBooker)
					{ 
						link.Clear();
						// The upload is only queued here. The following "config -l" runs on the
						// same link after it and loads the uploaded file.
						link.StartDownloadFileToInstrument(backupFile, "%data%config.ini", true);
						ExitCode exitCode;
						if (!link.TryRunCommand("config -l", 12000, out exitCode))
						{
							var failureMassage = string.Format("Failed to restore the config file, ExitCode: {0}", exitCode.ToString());
							_log.WriteLine("{0}**{1}", logPrefix, failureMassage);
							throw new DeploymentException(failureMassage, exitCode);
						}
						// A loaded config is applied only after a restart.
						state.RebootNeeded = true; // Config.ini loaded - reboot might be needed
					}
				}
			}
			finally
			{
				_log.WriteLine("{0}<-RestoreConfigFile #{1}s", logPrefix, 1e-3 * timer.ElapsedMilliseconds);
			}
		}

		/// <summary>
		/// Ensures that the instrument config.ini file exists and is up to date.
		/// 
		/// Detects if the instrument config.ini is present. Download the config file and creates/update
		/// the backup config.ini. (Local folder) If the instrument config.ini is missing, or older than the backup, a 
		/// restore task is returned.
		/// </summary>
		/// <param name="state"></param>
		/// <returns></returns>
		private Task BackupOrRestoreInstrumentConfigFileIfNeeded(DeployerState state)
		{
			const string logPrefix = "> CFG. ";
			var totalTimer = new Stopwatch();
			totalTimer.Start();

			string backupFile;
			_log.WriteLine("{0}->BackupOrRestoreInstrumentConfigFileIfNeeded", logPrefix);
			try
			{
				using (var link = new InstrumentLink())
				{
					ConnectLink(link);
					link.EnableCaptureOutput = true;
					// The config query is started before the backup path is prepared. It runs on
					// the instrument while the local backup file is parsed.
					link.StartCommand("Config [Config] Version InstrumentId");

					// We always use the InstrumentType to calculate the backup filename so that we never mixup the 
					// instrument configuration files.
					state.EnvironmentVariables.Set("InstrumentType", _connection.InstrumentType);
					string backupPath = state.EnvironmentVariables.ExpandVariablesForFileName(state.Settings.BackupDirectory);
					_log.WriteLine("{0}Use config file backup directory: \"{1}\"", logPrefix, backupPath);
					PrepareBackupDirectory(backupPath);
					var backupFileName = new StringBuilder(Path.Combine(backupPath, "Config-"));
					backupFileName.Append(_connection.InstrumentType);
					backupFileName.Append(_connection.InstrumentId);
					backupFileName.Append(".ini");
					backupFile = backupFileName.ToString();

					uint backupVersion = 0;
					uint backupInstrumentId = 0;
					bool backupFileAvailable = TryGetConfigBackupFileVersion(backupFile, out backupInstrumentId, out backupVersion);
					// A backup whose id differs from this instrument is ignored. An id of 0
					// matches any instrument.
					if (backupInstrumentId != 0 &&
						backupInstrumentId != _connection.InstrumentId)
                    {
						// This backup file was not made for this instrument
						backupFileAvailable = false;
                    }
					if (backupFileAvailable)
					{
						_log.WriteLine("{0}Config file Backup: \"{1}\", instrumentId={2}, version={3}", logPrefix, backupFile, backupInstrumentId, backupVersion);
					}
					else
					{
						_log.WriteLine("{0}No config file backup found (\"{1}\")", logPrefix, backupFile);
					}

					ExitCode exitCode;
					string failureMessage;
					if (!TryWaitForLinkAndDecodeErrors(link, 1000, "Get config file version", 
						InstrumentCommunicationExitCodes.TimeoutFetchingConfigFileVersion, 
						out exitCode, out failureMessage))
					{
						_log.WriteLine("{0}**Failed to get config file information: {1}", logPrefix, exitCode.ToString());
						// A failure of the config command itself is taken to mean the instrument
						// has no config.ini. Restoring from the backup is then the only way to get
						// one.
						if (exitCode.CommandId == 0x42) // ExitCodeGeneralCommandsGroupExitCodes.Config
						{
							if (backupFileAvailable)
							{
								// The fact that the instrument doesn't have a config.ini 
								// and that we have a backup file, is a clear sign that we need 
								// to restore the file.
								_log.WriteLine("{0}Backup present, trig a restore", logPrefix);
								// The restore is returned as an unstarted task and is not run
								// here.
								return new Task(() => { RestoreConfigFile(state, backupFile); });
							}
						}
						return null;
					}

					string outputFromConfig = link.CapturedOutput;
					UInt32 instrumentVersion = 0; 
					bool versionParseError = true;

					string regexPattern = @"^\[Config]Version=(\d+)";
					var parseVersionRegex = new Regex(regexPattern, RegexOptions.Multiline | RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
					var parseResult = parseVersionRegex.Match(outputFromConfig);
					if (parseResult.Success)
					{
						var matchGroup = parseResult.Groups[1];
						if (matchGroup.Success)
						{
							if (!uint.TryParse(matchGroup.Value, out instrumentVersion))
                            {
								instrumentVersion = 0;
                            }
							else 
							{
								versionParseError = false;
							}
						}
					}

					if (versionParseError)
					{
						_log.WriteLine("{0}**Failed to fetch [Config]Version", logPrefix);
					}

					UInt32 instrumentInstrumentId = 0;
					versionParseError = true;

					regexPattern = @"^\[Config]InstrumentId=(\d+)";
					parseVersionRegex = new Regex(regexPattern, RegexOptions.Multiline | RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
					parseResult = parseVersionRegex.Match(outputFromConfig);
					if (parseResult.Success)
					{
						var matchGroup = parseResult.Groups[1];
						if (matchGroup.Success)
						{
							if (!uint.TryParse(matchGroup.Value, out instrumentInstrumentId))
							{
								instrumentInstrumentId = 0;
							}
							else
							{
								versionParseError = false;
							}
						}
					}

					if (versionParseError)
					{
						// Simulators report no [Config]InstrumentId, so the id from the connection
						// data is used and the id check below passes.
						if (link.ConnectionData.IsSimulator)
                        {
							// Simualtor don't have [Config]InstrumentId in the config,
							// but who cares, it is configured to simulate a particular instrument
							instrumentInstrumentId = link.ConnectionData.InstrumentId;
							_log.WriteLine("{0}Simulator, emulating missing [Config]InstrumentId", logPrefix);
                        }
						else { 
							_log.WriteLine("{0}**Failed to fetch [Config]InstrumentId", logPrefix);
						}
					}

					_log.WriteLine("{0}Instrument config file, instrumentId={1}, version={2}", logPrefix, instrumentInstrumentId, instrumentVersion);
					// When the ids differ, the instrument config is never backed up, because that
					// would overwrite this instrument's backup with foreign settings. It can only
					// be restored.
					if (instrumentInstrumentId != link.ConnectionData.InstrumentId)
					{
						_log.WriteLine("{0}Instrument config file instrument id ({1}) does not match the instrument id ({2})", logPrefix,
							instrumentInstrumentId, link.ConnectionData.InstrumentId);
						if (backupFileAvailable)
						{
							return new Task(() => { RestoreConfigFile(state, backupFile); });
						}
						return null;
					}
					else if (backupVersion < instrumentVersion || !backupFileAvailable)
					{
						BackupConfigFile(state, logPrefix, backupFile, link);
					}
					else if (backupVersion > instrumentVersion)
					{
						_log.WriteLine("{0}Instrument config file instrument id ({1}) does not match the instrument id ({2})", logPrefix,
							instrumentInstrumentId, link.ConnectionData.InstrumentId);
						// The instrument config file is older than the backup - restore the backup.
						return new Task(() => { RestoreConfigFile(state, backupFile); });
					}
				}

				return null;
			}
			finally
			{
				_log.WriteLine("{0}<-BackupOrRestoreInstrumentConfigFileIfNeeded #{1}s", logPrefix, 1e-3 * totalTimer.ElapsedMilliseconds);
			}
		}

		/// <summary>
		/// Collect the CRC values of the instrument binary files
		/// </summary>
		/// <param name="link"></param>
		/// <returns></returns>
		private FileChecksumMap ExtractFileCrcsFromOutput(string taskId, string outputToParse)
		{
			var totalTimer = new Stopwatch();
			totalTimer.Start();

			// Each CRC output line must start with "0x" and a hex value, followed by a file name.
			// Example: "0x1A2B Foo.dll" maps Foo.dll to 0x1A2B. Lines whose value does not fit a
			// uint are logged and skipped.
			var extractRegex = new Regex(
			  @"^0x([0-9a-f]+)\s(\w+(\.?\w*)*)",
			  RegexOptions.Multiline | RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant);

			_log.WriteLine("{0}->ExtractFileCrcsFromOutput", taskId);
			try
			{
				var result = new FileChecksumMap();

				for (var match = extractRegex.Match(outputToParse); match.Success; match = match.NextMatch())
				{
					var crcValue = match.Groups[1].Value;
					var fileName = match.Groups[2].Value;
					uint crc;
					if (uint.TryParse(crcValue, NumberStyles.HexNumber, NumberFormatInfo.InvariantInfo, out crc))
					{
						// If a name appears twice, the last value wins.
						result[fileName] = crc;
					}
					else
					{
						_log.WriteLine("{0}**Failed to parse hex value \"{1}\" for file \"{2}\"", taskId, crcValue, fileName);
					}
				}
				return result;
			}
			finally
			{
				_log.WriteLine("{0}<-ExtractFileCrcsFromOutput #{1}s", taskId, 1e-3 * totalTimer.ElapsedMilliseconds);
			}
		}

		/// <summary>
		/// Parse the ProductVersion from the output of the 'Ver' command.
		/// </summary>
		/// <param name="returnedVersion">Strict product version of the instrument</param>
		/// <returns></returns>
		private bool TryParseProductVersionFromVerOutput(string outputToParse, out Version returnedVersion)
        {
			// The product version is the numeric field after the quoted string in the Ver output.
			// It may have up to four dot separated parts.
			var extractRegex = new Regex(
				@"^\S+\s+(\d+(\.\d+){0,3})\S*\s+[""][^""]*[""]\s+(?<productVersion>\d+(\.\d+){0,3})",
				RegexOptions.Multiline | RegexOptions.Compiled | RegexOptions.CultureInvariant);

			var match = extractRegex.Match(outputToParse);
			if (match.Success)
			{
				var parseGroup = match.Groups["productVersion"];
				if (parseGroup.Success)
				{
					if (Version.TryParse(parseGroup.Value, out returnedVersion))
                    {
						return true;
					}
					_log.WriteLine("**Failed to parse product version: \"{0}\"", parseGroup.Value);
				}
			}

			returnedVersion = null;
			return false;
		}

		/// <summary>
		/// Parse the Instrument information filling in a DeployerInstrumentInformation object.
		/// The DeployerInstrumentInformation object is filled using the statusLink object.
		/// </summary>
		/// <param name="outputToParse"></param>
		/// <returns></returns>
		private DeployerInstrumentInformation ParseInstrumentInformationOutput(
			DeployerState state,
			string taskId, 
			string outputToParse, 
			InstrumentLink statusLink)
		{
			var result = new DeployerInstrumentInformation();
			result.InitializeWithConnectionData(statusLink);

			if (result.IsSafeBoot)
            {
				_log.WriteLine("{0}WARNING: Safeboot detected", taskId);
			}

			// Splitting on '\n' leaves any '\r' at the end of each value. Directory and module
			// values are trimmed, but version values are not.
			var ourLinesToParse = outputToParse.Split('\n');
			Version newVersion;
			string binDir = "";
			string moduleDir = "";
			string simulatorRootDir = "";
			string simulatorDrive = "";
			string conditionalDeployModules = "";
			string startupExitCodes = "";
			string firmwareType = null;

			foreach(var lineToParse in ourLinesToParse)
			{
				_log.WriteLine("{0}Got status: {1}", taskId, lineToParse);
				var equalsIndex = lineToParse.IndexOf('=');
				if (equalsIndex != -1)
				{
					var statusName = lineToParse.Substring(0,equalsIndex);
					var statusValue = lineToParse.Substring(equalsIndex+1);
					// Only the first '=' splits name from value, so values may contain '='. Names
					// are matched without regard to case.
					switch (statusName.ToLowerInvariant())
					{
						case "firmwaretype":
							firmwareType = statusValue;
							break;
					
						case "versionproduct":
                            if (Version.TryParse(statusValue, out newVersion))
							{
								result.ProductVersion = newVersion;
								_log.WriteLine("{0}Instrument product version: {1}", taskId, newVersion);
							}
							else 
							{ 
								_log.WriteLine("{0}**Failed to parse instrument product version: \"{1}\"", taskId, statusValue);
							}
							break;

						case "versionfpgafirmware":
							if (Version.TryParse(statusValue, out newVersion))
							{
								result.FpgaVersion = newVersion;
								_log.WriteLine("{0}FPGA firmware version: {1}", taskId, newVersion);
							}
							else
							{
								_log.WriteLine("{0}**Failed to parse FPGA firmware version: \"{1}\"", taskId, statusValue);
							}
							break;

						case "infobindir":
							binDir = statusValue.Trim();
							break;
				
						case "infomoduledir":
							moduleDir = statusValue.Trim();
							break;
				
						case "infosimulatorrootdir":
							simulatorRootDir = statusValue.Trim();
							break;

						case "infosimulatordrive":
							simulatorDrive = statusValue.Trim();
							// Any simulator drive value marks the instance as running on a PC.
							result.IsPc = ! string.IsNullOrWhiteSpace(simulatorDrive);
							break;

						case "infoisdevmode":
							result.IsDevelopmentMode = statusValue.Equals("true", StringComparison.OrdinalIgnoreCase);
							break;

						case "deployenabled":
							result.IsDeployEnabled = statusValue.Equals("true", StringComparison.OrdinalIgnoreCase);
							break;

						case "deploybusy":
							result.IsDeployBusy = statusValue.Equals("true", StringComparison.OrdinalIgnoreCase);
							break;

						case "deploymodules":
							conditionalDeployModules = statusValue.Trim();
							break;

						// DeployModules from the Status command wins over [Config]DeployModules
						// only if it appears earlier in the output. The Status command is queued
						// before the Config command.
						case "[config]deploymodules":
							// Fallback: read the DeployModules from the config.ini
							if (! string.IsNullOrWhiteSpace(conditionalDeployModules))
							{ 
								// we prioritize the Status command...
								break;
							}
							conditionalDeployModules = statusValue.Trim();
							break;

						case "startupexitcodes":
							startupExitCodes = statusValue.Trim();
							break;
					}
				}
			}

			// A missing firmware type is stored as "Windows" for simulators and as an empty string
			// for instruments. The log text only explains how it is treated.
			if (firmwareType == null)
            {
				firmwareType = "";
				string emulatedFirmwareType;
				if (statusLink.ConnectionData.IsSimulator)
				{
					firmwareType = "Windows";
					emulatedFirmwareType = string.Format(CultureInfo.InvariantCulture, ": {0}", firmwareType);
				}
				else
                { 
					emulatedFirmwareType = string.Format(CultureInfo.InvariantCulture, " first launched firmware: {0}", "Kontron Atom 2010");
				}

				_log.WriteLine("{0}**Didn't find a firmware type, treat as{1}", taskId, emulatedFirmwareType);
			}

			// An attached debugger always turns deployment off, whatever DeployEnabled said.
			if (statusLink.ConnectionData.IsDebuggerAttached)
            {
				_log.WriteLine("{0}Instrument debugger attached - disble deployment", taskId);
				result.IsDeployEnabled = false;
            }

			result.FirmwareType = firmwareType;

			if (! result.IsProductVersionAvailable)
			{
				_log.WriteLine("{0}**Didn't find a product version", taskId);
			}

			if (! string.IsNullOrWhiteSpace(conditionalDeployModules))
			{
				result.DeployModules = conditionalDeployModules.Split(';');
				_log.WriteLine("{0}Use conditional deploy modules: {1}", taskId, string.Join("; ", result.DeployModules));
			}
			else
			{
				_log.WriteLine("{0}**No conditional deploy modules defined", taskId);
				result.DeployModules = new string[0]; 
			}

			if (!string.IsNullOrWhiteSpace(startupExitCodes))
			{
				// Codes may be separated by ',' or ';'. Each code that cannot be parsed becomes
				// the FailedToParseStartupExitCode code, so none is lost silently.
				foreach(var codeText in startupExitCodes.Split(",;".ToCharArray()))
				{
					ExitCode failureCode;
					if (! ExitCode.TryParse(codeText, out failureCode))
					{
						failureCode = new ExitCode(EXIT_CODE_BASE, (int)InstrumentCommunicationExitCodes.FailedToParseStartupExitCode);
					}
					result.StartupExitCodes.Add(failureCode);
				}
				_connection.ConnectionData.StartupExitCodes = result.StartupExitCodes.ToArray();
			}

			// Deploying to a simulator requires complete directory information. A PC simulator
			// also needs a root directory, and the combined bin directory must differ from the
			// module directory it was started from.
			if (statusLink.ConnectionData.IsSimulator)
            { 
				// we can't deploy to simulators, unless it is a compatible package
				result.IsDeploymentSupported = false;

				_log.WriteLine("{0}Check if deployment is supported, based on: InfoBinDir=\"{1}\", InfoModuleDir=\"{2}\", InfoSimulatorRootDrive=\"{3}\", InfoSimulatorDrive=\"{4}\"", taskId, 
					binDir, moduleDir, simulatorRootDir, simulatorDrive);

				if (string.IsNullOrWhiteSpace(binDir) ||
					string.IsNullOrWhiteSpace(moduleDir) ||
					(string.IsNullOrWhiteSpace(simulatorRootDir) && result.IsPc)) //For PC simulators. A fully filled Value on simulatorRootDir is required.
                {
					_log.WriteLine("{0}**Missing required directory information", taskId);
                }
				else 
				{ 
					var fullBinDirName = Path.Combine(simulatorRootDir, binDir);
					_log.WriteLine("{0}Full binary directory name: \"{1}\"", taskId, fullBinDirName);
					if (!fullBinDirName.Equals(moduleDir, StringComparison.InvariantCultureIgnoreCase))
                    {
						// We can't copy to the very same location.
						result.IsDeploymentSupported = true;
					}
				}
			}
			else
            {
				result.IsDeploymentSupported = true;
            }

			_log.WriteLine("{0}Returned data: {{{1}}}", taskId, result.ToString());
			return result;
		}

		/// <summary>
		/// Get information about the instrument. (i.e. is it a simulator, the firmware type, product version).
		/// 
		/// Detects if firmware deployment is supported. (i.e. if the instrument is lauched from the PCs ModulePath folder)
		/// This is important to determine, since it will block a lot of accidental configuration changes if we
		/// are not allowed to deploy to the instrument.
		/// </summary>
		/// <param name="state"></param>
		/// <returns></returns>
		private DeployerInstrumentInformation GetInstrumentInformation(DeployerState state)
		{
			const string logPrefix = "> GII. ";
			var timer = new Stopwatch();
			timer.Start();
			try { 
				_log.WriteLine("{0}->GetInstrumentInformation", logPrefix);
				using (var link = new InstrumentLink())
				{
					ConnectLink(link);
					link.CapturedOutput = "";
					link.EnableCaptureOutput = true;
					// The Status query is queued ahead of the Config query, and the run returns
					// the output of both. ParseInstrumentInformationOutput depends on this order
					// for DeployModules priority.
					link.QueueCommand("Status VersionProduct FirmwareType* Info*D* Deploy* StartupExitCodes* VersionFPGAFirmware* InfoIsDevMode*");
					ExitCode exitCode;
					string outputFromResetter;
					if (!link.TryRunCommand("Config [Config]DeployModules", 7000, out exitCode, out outputFromResetter))
					{
						if (exitCode.IsConnectionLost)
                        {
							throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.ConnectionLost);
                        }
						else if (exitCode.IsError)
						{
							var resetError = string.Format("Get instrument information - Failure: {0}", exitCode);
							state.FailureExitCode = exitCode;
							_log.WriteLine("{0}**{1}; ExitCode: {2}", logPrefix, resetError, exitCode.ToString());
							throw new DeploymentException(resetError, exitCode);
						}
					}
					
					return ParseInstrumentInformationOutput(state, logPrefix, outputFromResetter, link);
				}
			}
			finally 
			{
				_log.WriteLine("{0}<-GetInstrumentInformation #{1}s", logPrefix, 1e-3 * timer.ElapsedMilliseconds);
			}
		}

		/// <summary>
		/// Collect the checksum values from the instrument for the given instrument directory.
		/// </summary>
		/// <param name="taskId"></param>
		/// <param name="instrumentDirectory"></param>
		/// <returns></returns>
		private FileChecksumMap GetInstrumentChecksums(string taskId, string instrumentDirectory)
        {
			using (var link = new InstrumentLink() )
			{
				ConnectLink(link);
				
				string outputFromCrc;
				ExitCode exitCode;
				if( ! link.TryRunCommand(string.Format("CRC -i {0}", instrumentDirectory), 22000, out exitCode, out outputFromCrc))
				{
					if (exitCode.IsConnectionLost)
                    {
						throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.ConnectionLost);
                    }
					else if (exitCode.Equals(213, 3))
					{
						_log.WriteLine("{0}No files found", taskId);
						return new FileChecksumMap();
					}
					else
					{
						string failureMessage = string.Format("Failed to calculate \"{0}\" file checksums.", instrumentDirectory);
						_log.WriteLine("{0}**{1} ExitCode: {2}", taskId, failureMessage, exitCode.ToString());
						throw new DeploymentException(failureMessage, exitCode);
					}
				}

				return ExtractFileCrcsFromOutput(taskId, outputFromCrc);
			}
		}

		/// <summary>
		/// Get the checksum values from the %data%\*.* files
		/// </summary>
		/// <param name="state"></param>
		/// <returns></returns>
		private FileChecksumMap GetInstrumentDataFileChecksums(DeployerState state)
		{
			const string logPrefix = "> DCRC. ";
			var timer = new Stopwatch();
			timer.Start();
			_log.WriteLine("{0}->GetInstrumentDataFileChecksums", logPrefix);
			try
			{
				var result = GetInstrumentChecksums(logPrefix, "%DATA%");

				// Config.ini is left out of the data checksums. It is specific to each system and
				// is handled by the backup and restore logic.
				if (result.ContainsKey("Config.ini"))
					result.Remove("Config.ini"); // The Config.ini is always modified (specific for each computer) and we can't replace it.

				return result;
			}
			finally
			{
				_log.WriteLine("{0}<-GetInstrumentDataFileChecksums #{1}s", logPrefix, 1e-3 * timer.ElapsedMilliseconds);
			}
		}

		/// <summary>
		/// Collect the checksum values of all files in the %bin%folder.
		/// </summary>
		/// <param name="state"></param>
		/// <returns></returns>
		private FileChecksumMap GetInstrumentBinaryChecksums(DeployerState state)
		{
			const string logPrefix = "> BCRC. ";
			var timer = new Stopwatch();
			timer.Start();
			try
			{
				_log.WriteLine("{0}->GetInstrumentBinaryChecksums", logPrefix);
				return GetInstrumentChecksums(logPrefix, "%BIN%"); 
			}
			finally 
			{
				_log.WriteLine("{0}<-GetInstrumentBinaryChecksums #{1}s", logPrefix, 1e-3 * timer.ElapsedMilliseconds);
			}
		}

		/// <summary>
		/// Copy the Foundation.dll to the %TEMP% folder on the instrument and run the 'Ver' command to detect the product version.
		/// Typically used with a SafeBoot=true instrument. In such cases there is no reliable Status.VersionProduct value.
		/// </summary>
		/// <param name="state"></param>
		/// <returns></returns>
		private Version GetProductVersionFromFile(DeployerState state)
		{
			const string logPrefix = "> GPVF. ";
			var totalTimer = new Stopwatch();
			totalTimer.Start();
			var result = new Version();
			try
			{
				_log.WriteLine("{0}->GetProductVersionFromFile", logPrefix);
				using (var link = new InstrumentLink())
				{
					ConnectLink(link);
					link.CapturedOutput = "";
					link.EnableCaptureOutput = true;
					// Foundation.dll is copied to %TEMP% and then read by Ver. Only the DEL result
					// is returned, so a failed COPY or Ver shows up as that command's exit code.
					link.QueueCommand(string.Format("COPY %BIN%{0} {1} -o -q", "Foundation.dll", "%TEMP%Foundation.vrs"));
					link.QueueCommand("Ver %TEMP%Foundation.vrs");
					ExitCode exitCode;
					string response;
					if (!link.TryRunCommand("DEL -q -f %TEMP%Foundation.vrs", 32000, out exitCode, out response))
					{
						_log.WriteLine("{0}ExitCode: {1}", logPrefix, exitCode.ToString());
						if (exitCode.IsConnectionLost)
                        {
							throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.ConnectionLost);
                        }
						else if (exitCode.Equals(ExitCode.CommandNotFoundError))
						{
							// then it doesn't support 'COPY' nor 'Ver' - this is legacy behavior, just ignore this error case.
							_log.WriteLine("{0}Instrument command 'Ver' or 'Copy' not found. These commands are optional so the error is ignored.", logPrefix);
							return new Version();
						}
						else if (exitCode.Equals(1001, 6))
						{
							// if the Foundation.dll is not part of this version of the firmware, 
							// we cannot know the foundation version and set it to zero.
							_log.WriteLine("{0}COPY could not find \"%BIN%{1}\" - this is OK.", logPrefix, "Foundation.dll");
							return new Version();
						}
						else if (exitCode.IsError)
						{
							var resetError = string.Format("Fetching ProductVersion from file - Failure: {0}", exitCode.ToString());
							state.FailureExitCode = exitCode;
							_log.WriteLine("{0}**{1}", logPrefix, resetError);
							throw new DeploymentException(resetError, exitCode);
						}
					}
					Version strictProductVersion;
					if (!TryParseProductVersionFromVerOutput(response, out strictProductVersion))
                    {
						// Ver output that cannot be parsed gives 0.0, and the downgrade check then
						// skips it as unknown.
						strictProductVersion = new Version(0, 0);
                    }
					result = strictProductVersion;

					return result;
				}
			}
			finally 
			{
				_log.WriteLine("{0}<-GetProductVersionFromFile: {1} #{2}s", logPrefix, result.ToString(), 1e-3 * totalTimer.ElapsedMilliseconds);
			}
		}

		/// <summary>
		/// Validate that the signature and firmware package is intact.
		/// Version number will be validated if performVersionCheck==true.
		/// A signature check will be performed if performSignatureCheck==true.
		/// Throws an exception if the validation fails.
		/// </summary>
		/// <param name="package"></param>
		/// <param name="performVersionCheck"></param>
		/// <param name="performSignatureCheck"></param>
		/// <returns></returns>
		private void ValidateFirmwarePackage(
			FirmwarePackage package,
			bool performVersionCheck,
			bool performSignatureCheck)
		{
			ExitCode exitCode;
			string reason;
			var timer = new Stopwatch();
			timer.Start();
			try
			{
				_log.WriteLine("->Validating firmware package {0}", package.FileName);
				if (! package.ValidatePackage(performVersionCheck, performSignatureCheck, out exitCode, out reason))
				{
					_log.WriteLine("**Firmware package validation failed: {0}", reason);
					_log.WriteLine("**Firmware package validation ExitCode: {0}", exitCode.ToString());
					throw new DeploymentException("Firmware package validation error:\n" + reason, exitCode);
				}
			}
			finally 
			{
				_log.WriteLine("<-Firmware package is valid. #{0}s", 1e-3 * timer.ElapsedMilliseconds);
			}
		}

		/// <summary>
		/// Check if the firmware package is valid for deployment to the given instrument.
		/// 
		/// Throws an exception unless the client opts out of the warning.
		/// </summary>
		/// <param name="state"></param>
		/// <param name="firmwarePackage"></param>
		private void CheckIfFirmwarePacketCanBeUsed(DeployerState state, FirmwarePackage firmwarePackage)
		{
			ExitCode exitCode;
			string reason;

			// Development mode instruments accept unsigned packages.
			bool performSignatureCheck = !state.Instrument.IsDevelopmentMode;
			ValidateFirmwarePackage(firmwarePackage, false, performSignatureCheck);

			if (! state.Instrument.IsDeploymentSupported)
			{
				exitCode = new ExitCode(EXIT_CODE_BASE, (int) InstrumentCommunicationExitCodes.DeploymentNotSupported);
				reason = "Firmware deployment is not supported on this simulator. The simulator was not started via a proper client/bootstrap.";
				_log.WriteLine("**{0}", reason);
				throw new DeploymentException(reason, exitCode);
			}

			Version currentProductVersion;

			if (! firmwarePackage.IsInstrumentTypeSupported(state.Instrument.InstrumentType))
			{
				exitCode = new ExitCode(EXIT_CODE_BASE, (int)InstrumentCommunicationExitCodes.FirmwarePackageInstrumentTypeMismatch);
				var arguments = new object[] { state.Instrument.InstrumentType, string.Join("; ", firmwarePackage.Header.InstrumentTypes)};
				reason = string.Format("Firmware package does not support the current instrument type ({0}). The firmware package supports the following instrument types: {1}.", arguments);
				_log.WriteLine("**WARNING: {0}", reason);
				if (! IsWarningIgnored(DeploymentWarnings.UnsupportedInstrumentType, arguments, reason))
				{
					_log.WriteLine("**Aborted by client: {0}", reason);
					throw new DeploymentException(reason, exitCode);
				}
			}

			if (! firmwarePackage.IsProductNameSupported(state.Settings.ProductName))
			{
				exitCode = new ExitCode(EXIT_CODE_BASE, (int)InstrumentCommunicationExitCodes.FirmwarePackageProductNameMismatchOnDeploy);
				var arguments = new object[] { state.Settings.ProductName, firmwarePackage.Header.ProductName };
				reason = string.Format("Firmware package does not support the current product ({0}). The firmware package is intended for: {1}.", arguments);
				_log.WriteLine("**WARNING: {0}", reason);
				if (! IsWarningIgnored(DeploymentWarnings.UnsupportedProduct, arguments, reason))
				{
					_log.WriteLine("**Aborted by client: {0}", reason);
					throw new DeploymentException(reason, exitCode);
				}
			}

			if (! firmwarePackage.IsFirmwareTypeSupported(state.Instrument.FirmwareType))
			{
				exitCode = new ExitCode(EXIT_CODE_BASE, (int)InstrumentCommunicationExitCodes.FirmwarePackageFirmwareTypeMismatch);
				var arguments = new object[] { state.Instrument.FirmwareType, firmwarePackage.Header.FirmwareType };
				reason = string.Format("Firmware package does not support the current instrument firmware type ({0}). The firmware package is intended firmware type: {1}.", arguments);
				// A simulator and instrument mix-up combined with a firmware type mismatch always
				// aborts, and the client cannot opt out.
				if (state.Instrument.IsSimulator != firmwarePackage.Header.IsSimulator)
				{
					// This is an ERROR not a warning - deploying a simulator fw to the instrument could make it impossible to repair (bricks the instrument)
					// we can never opt-out
					_log.WriteLine("**ERROR: Simulator mixup> {0}", reason);
					throw new DeploymentException(reason, exitCode);
				}
				else
                {
					_log.WriteLine("**WARNING: {0}", reason);
				}
				if (!IsWarningIgnored(DeploymentWarnings.UnsupportedFirmwareType, arguments, reason))
				{
					_log.WriteLine("**Aborted by client: {0}", reason);
					throw new DeploymentException(reason, exitCode);
				}
			}

			if (state.Instrument.IsSimulator != firmwarePackage.Header.IsSimulator)
			{
				exitCode = new ExitCode(EXIT_CODE_BASE, (int)InstrumentCommunicationExitCodes.FirmwarePackageSimulatorMismatch);
				reason = "Firmware package type mismatch: ";
				if (firmwarePackage.Header.IsSimulator)
				{
					reason += "Deploy a simulator package on the real instrument.";

					// **WARNING** We trig a warning here, which can be opted out!
					_log.WriteLine("**WARNING: {0}", reason);
					var arguments = new object[] {state.Instrument.FirmwareType, state.Instrument.IsSimulator};
					// This uses the FirmwareDowngrade warning id, so a client that ignores
					// downgrade warnings also lets a simulator package go to a real instrument.
					if (!IsWarningIgnored(DeploymentWarnings.FirmwareDowngrade, arguments, reason))
					{
						_log.WriteLine("**Aborted by client: {0}", reason);
						throw new DeploymentException(reason, exitCode);
					}
				}
				else
				{
					// A real instrument package is refused only on PC simulators. Other simulators
					// let it pass without a warning.
					if (state.Instrument.IsPc)
                    { 
						reason += "Tried to deploy a real instrument package on a simulator.";
						_log.WriteLine("**ERROR: {0}", reason);
						throw new DeploymentException(reason, exitCode);
					}
				}
			}

			currentProductVersion = state.Instrument.ProductVersion;
			if (state.Instrument.IsSafeBoot)
				currentProductVersion = state.StrictProductVersion;

			// An unknown version (0.0) skips the downgrade check.
			if (currentProductVersion != new Version())
			{
				var newVersion = new Version(firmwarePackage.Header.ProductVersion);
				if (newVersion < currentProductVersion)
				{
					exitCode = new ExitCode(EXIT_CODE_BASE, (int)InstrumentCommunicationExitCodes.FirmwareDowngradeNoSupported);
					var arguments = new object[] { newVersion.ToString(), currentProductVersion.ToString()};
					reason = string.Format("Firmware package ({0}) is older that the installed firmware ({1})", arguments);
					_log.WriteLine("**WARNING: {0}", reason);
					if (!IsWarningIgnored(DeploymentWarnings.FirmwareDowngrade, arguments, reason))
					{
						_log.WriteLine("**Aborted by client: {0}", reason);
						throw new DeploymentException(reason, exitCode);
					}
				}
			}
		}

		/// <summary>
		/// Should a firmware package be used instead of the instruments current firmware?
		/// </summary>
		/// <param name="state"></param>
		/// <param name="package"></param>
		/// <param name="rejectReason"></param>
		/// <returns></returns>
		private bool IsFirmwarePackageCompatible(DeployerState state, FirmwarePackage package, out string rejectReason, ref PackageAcceptFlags acceptFlags)
		{
			rejectReason = null;

			// Every check runs even after a rejection, so acceptFlags collects what matched across
			// all candidate packages. The first failing check supplies the reject reason.
			if (! package.IsProductNameSupported(state.Settings.ProductName))
			{
				if (state.Settings.ProductName == null)
				{
					state.Settings.ProductName = "";
				}
				rejectReason = string.Format("Package is intended for \"{0}\" and not \"{1}\"", package.Header.ProductName, state.Settings.ProductName);
			}
			else
			{
				acceptFlags = acceptFlags | PackageAcceptFlags.Product;
			}

			if (! package.IsInstrumentTypeSupported(state.Instrument.InstrumentType))
			{
				if (string.IsNullOrWhiteSpace(rejectReason))
				{
					rejectReason = "Package does not support the connected instrument type";
				}
			}
			else
			{
				acceptFlags = acceptFlags | PackageAcceptFlags.InstrumentType;
			}

			if (state.Instrument.IsSimulator != package.Header.IsSimulator)
			{
				if (string.IsNullOrWhiteSpace(rejectReason))
                {
					if (state.Instrument.IsSimulator)
                    {
						rejectReason = "Not a simulator package";
                    }
					else
                    {
						rejectReason = "Is a simulator package";
                    }
                }
			}
			else
			{
				acceptFlags = acceptFlags | PackageAcceptFlags.Target;
			}

			if (! package.IsFirmwareTypeSupported(state.Instrument.FirmwareType))
			{
				if (string.IsNullOrWhiteSpace(rejectReason))
				{
					rejectReason = "Package does not support the connected instrument firmware type";
				}
			}
			else
			{
				acceptFlags = acceptFlags | PackageAcceptFlags.FirmwareType;
			}

			return string.IsNullOrWhiteSpace(rejectReason);
		}

		/// <summary>
		/// Load and open a firmware package.
		/// 
		/// If a specific file name is provided - the file will be verified.
		/// If the package is actually a folder (does not contain wildcards) - it
		/// will search the folder for firmware packages.
		/// If wildcards are contained in the path, it will search for firmware packages
		/// matching the wildcards.
		/// 
		/// It will filter out any firmware packages that cannot be used with the current instrument.
		/// 
		/// (i.e. that doesn't match the product name/instrument type/firmware type)
		/// 
		/// </summary>
		/// <param name="state"></param>
		/// <param name="firmwarePath"></param>
		/// <returns></returns>
		private FirmwarePackage LoadFirmwarePackage(DeployerState state, string firmwarePath)
		{
			const string logPrefix = "> LFP. ";
			string fileName = "#NA";
			FirmwarePackage result = null;

			var timer = new Stopwatch();
			timer.Start();

			try
			{
				_log.WriteLine("{0}->LoadFirmwarePackage: {1}", logPrefix, firmwarePath);
				string fullDir = null;
				string filter = null;
				const string WILD_CARDS = "*?";
				var acceptFlags = PackageAcceptFlags.None;

				// Wildcards take priority over a directory test. Example: "C:\Fw\*.fwp" searches
				// C:\Fw with the filter "*.fwp".
				if (firmwarePath.IndexOfAny(WILD_CARDS.ToCharArray()) != -1)
				{
					fullDir = Path.GetDirectoryName(firmwarePath);
					filter = Path.GetFileName(firmwarePath);
				}
				else if (Directory.Exists(firmwarePath))
				{
					fullDir = firmwarePath;
					filter = "*.fwp";
				}

				if (filter != null)
				{
					_log.WriteLine("{0}Searching for firmware packages in folder \"{1}\" matching \"{2}\"", logPrefix, fullDir, filter);
					var latestVersion = new Version(0, 0);
					foreach (var fileNameOnDisk in Directory.GetFiles(fullDir, filter, SearchOption.TopDirectoryOnly))
					{
						var fw = FirmwarePackage.Open(fileNameOnDisk, FileAccess.Read);

						string rejectReason;
						if (IsFirmwarePackageCompatible(state, fw, out rejectReason, ref acceptFlags))
						{
							Version version;
							if (!Version.TryParse(fw.Header.ProductVersion, out version))
							{
								version = new Version(0, 0);
							}

							// The highest product version wins, and the package it replaces is
							// closed. A version that cannot be parsed counts as 0.0.
							if (result == null || latestVersion < version)
							{
								if (result != null)
                                {
									result.Close();
                                }
								result = fw;
								latestVersion = version;
								_log.WriteLine("{0}Using firmware package \"{1}\" version: {2}", logPrefix, fileNameOnDisk, version.ToString());
							}
							else
							{
								fw.Close();
								// Two compatible packages with the same version are ambiguous, and
								// the run aborts instead of picking one by file order.
								if (latestVersion == version)
								{
									string error = string.Format(CultureInfo.CurrentCulture, "Firmware package \"{0}\" and firmware package \"{1}\" have identical version number. Cannot decide which package to use.", Path.GetFileName(fileNameOnDisk), Path.GetFileName(result.FileName));
									_log.WriteLine("{0}Error! {1}", logPrefix, error);
									throw new DeploymentException(error, InstrumentCommunicationExitCodes.FirmwarePackagesVersionConflict);
								}
								else
								{
									_log.WriteLine("{0}Skipping, too old firmware package \"{1}\" version: {2}", logPrefix, fileNameOnDisk, version.ToString());
								}
							}
						}
						else
						{
							fw.Close();
							_log.WriteLine("{0}Skipping, wrong type of firmware package \"{1}\". {2}", logPrefix, fileNameOnDisk, rejectReason);
						}
					}
				}
				else
				{
					_log.WriteLine("{0}Loading specific firmware package \"{1}\"", logPrefix, firmwarePath);
					var singleFirmwarePacket = FirmwarePackage.Open(firmwarePath, FileAccess.Read);

					string rejectReason;
					if (!IsFirmwarePackageCompatible(state, singleFirmwarePacket, out rejectReason, ref acceptFlags))
					{
						singleFirmwarePacket.Close();
						throw new DeploymentException(string.Format("The firmware package \"{0}\" is not compatible. {1}", firmwarePath, rejectReason),
							InstrumentCommunicationExitCodes.FirmwarePackageIsIncompatible);
					}

					result = singleFirmwarePacket;
				}

				if (result == null)
				{
					fileName = string.Format("No matching firmware package found. Acceptance flags: 0x{0:x}", acceptFlags);

					// With no package found, only deploy-enabled instruments under an auto deploy
					// policy get an error. The error names the first criterion that no package
					// met.
					if (state.Settings.VersionPolicy > VersionPolicy.MustBeIdentical &&
						state.Instrument.IsDeployEnabled)
					{
						// Only classified instruments are expected to auto deploy, but let them throw an excption to indicate 
						// that no matching firmware package have been found
						if ((acceptFlags & PackageAcceptFlags.Product) != PackageAcceptFlags.Product)
						{
							throw new DeploymentException(
								string.Format("There is no firmware package that can be used with this product (\"{0}\")", state.Settings.ProductName),
								InstrumentCommunicationExitCodes.NoFirmwarePackageForProduct);
						}
						if ((acceptFlags & PackageAcceptFlags.FirmwareType) != PackageAcceptFlags.FirmwareType)
						{
							throw new DeploymentException(
								string.Format("There is no firmware package that can be used with this firmware type: {0}", state.Instrument.FirmwareType),
								InstrumentCommunicationExitCodes.NoFirmwarePackageForInstrumentFirmwareType);
						}
						if ((acceptFlags & PackageAcceptFlags.InstrumentType) != PackageAcceptFlags.InstrumentType)
						{
							throw new DeploymentException(
								string.Format("There is no firmware package that can be used with the current instrument (\"{0}\")", state.Instrument.InstrumentType),
								InstrumentCommunicationExitCodes.NoFirmwarePackageForInstrumentType);
						}
						if ((acceptFlags & PackageAcceptFlags.Target) != PackageAcceptFlags.Target)
						{
							if (state.Instrument.IsSimulator)
                            {
								throw new DeploymentException("There is no firmware package that can be used with the simulator", 
									InstrumentCommunicationExitCodes.NoFirmwarePackageForSimulator);
							}
							else
                            {
								throw new DeploymentException("There is no firmware package that can be used with a real instrument", 
									InstrumentCommunicationExitCodes.NoFirmwarePackageForRealInstrument);
							}
						}
					}
				}
				else
				{
					// Validate the package integrity, without version and signature checks.
					ValidateFirmwarePackage(result, false, false);
					fileName = result.FileName;
				}

				return result;
			}
			finally 
			{
				_log.WriteLine("{0}<-LoadFirmwarePackage \"{1}\" #{2}s", logPrefix, fileName, 1e-3 * timer.ElapsedMilliseconds);
			}
		}

		/// <summary>
		/// If a firmware package is able to flash the fpga, then load the file, and valid it.
		/// </summary>
		/// <param name="firmwarePackage"></param>
		/// <returns></returns>
		private FpgaBitFile GetFirmwarePackageFpgaBitFile(FirmwarePackage firmwarePackage)
		{
			const string logPrefix = "> GFPFBF. ";
			string fileName = "#NA";
			var timer = new Stopwatch();
			timer.Start();
			try
			{
				var packageFileName = "#NA";
				if (firmwarePackage != null)
				{
					packageFileName = firmwarePackage.FileName;
				}
				_log.WriteLine("{0}->GetFirmwarePackageFpgaBitFile: {1}", logPrefix, packageFileName);

				if (firmwarePackage == null)
				{
					fileName = "No firmware package available";
					return null;
				}

				// Zero matching files, or more than one, gives null and turns off the FPGA check.
				// Only a single file is loaded and validated.
				var fpgaFiles = firmwarePackage.GetMatchingFilesInDirectory("/bin/", "FPGA*.bit");
				if (fpgaFiles.Length == 0)
				{
					fileName = "No FPGA bitfile included in package";
					return null; // Just no FPGA bit file included..., not an issue
				}

				if (fpgaFiles.Length == 1)
				{
					var fpgaFile = fpgaFiles[0];
					string fpgaFileNameToLoad  = fpgaFile.FileNameToDeploy;
					var fpgaFileStreamToLoad = fpgaFile.GetStream();
					try
					{
						FpgaBitFile fg;
						DeploymentException ex;
						if (FpgaBitFile.TryLoad(fpgaFileStreamToLoad, Path.GetFileName(fpgaFileNameToLoad), out fg, out ex))
						{
							fileName = string.Format("Loaded bit file \"{0}\", version: {1}", fg.FileName, fg.Version);
							return fg;
						}
						else
						{
							fileName = "Failed to load " + fpgaFileNameToLoad;
							// A bit file that is present but fails to load throws and fails the
							// collection step. It is not ignored.
							throw ex;
						}
					}
					finally
					{
						// The sub file stream is disposed whether loading succeeds or fails. The
						// returned FpgaBitFile does not use it afterwards.
						if (fpgaFileStreamToLoad != null)
						{
							fpgaFileStreamToLoad.Dispose();
						}
					}
				}
				fileName = "More than one FPGA bitfile found in package, ignoring FPGA files";
				return null; // Confusing...
			}
			finally 
			{ 
				_log.WriteLine("{0}<-GetFirmwarePackageFpgaBitFile \"{1}\" #{2}s", logPrefix, fileName, 1e-3 * timer.ElapsedMilliseconds);
			}
		}

		/// <summary>
		/// Scans the local disk for data files that will replace specific file on the instrument without
		/// updating or reinstalling the entire firmware package.
		/// </summary>
		/// <param name="state"></param>
		/// <returns></returns>
		private List<DeployFile> FindStandaloneDataFilesToDeploy(DeployerState state, string deployFiles)
		{
			const string logPrefix = "> FSD.";
			var timer = new Stopwatch();
			timer.Start();
			_log.WriteLine(
				"{0}->FindStandaloneDataFilesToDeploy: \"{1}\"",
				logPrefix,
				deployFiles);
			var result = new List<DeployFile>();


			// A copy of the module list is made, so the expansion below cannot change the
			// instrument information.
			var deployModules = (string[]) state.Instrument.DeployModules.Clone();
			var newVariables = state.EnvironmentVariables.Clone();

			var fileSearchMasks = new List<string>();
			foreach (var searchMask in deployFiles.Split(';'))
			{
				if (!string.IsNullOrWhiteSpace(searchMask))
				{
					// A mask that uses the DeployModule variable is expanded once per module.
					// Example: two modules turn one mask into two search paths.
					if (newVariables.ContainsVariableName(searchMask, "DeployModule"))
					{
						foreach (var moduleName in deployModules)
						{
							newVariables.Set("DeployModule", moduleName);
							fileSearchMasks.Add(newVariables.ExpandVariablesForFileName(searchMask));
						}
					}
					else
					{
						fileSearchMasks.Add(newVariables.ExpandVariablesForFileName(searchMask));
					}
				}
			}

			var filesOnDiskAccepted = new Dictionary<string, bool>(StringComparer.InvariantCultureIgnoreCase);

			foreach (var filenameOnDisk in fileSearchMasks)
			{
				var directory = Path.GetDirectoryName(filenameOnDisk);
				var pattern = Path.GetFileName(filenameOnDisk);
				if (Directory.Exists(directory))
				{
					_log.WriteLine("{0}  Searching \"{1}\", directory: \"{2}\", pattern: \"{3}\"",
						logPrefix, filenameOnDisk, directory, pattern);
					foreach (var fileNameOnDisk in Directory.GetFiles(directory, pattern))
					{
						var simpleFileName = Path.GetFileName(fileNameOnDisk);
						// Masks listed earlier win. A file whose name was already found by an
						// earlier mask is skipped, even when it lives in another folder.
						if (filesOnDiskAccepted.ContainsKey(simpleFileName))
						{ 
							// It was overruled by a previous search mask
							_log.WriteLine("{0}  Found \"{1}\" - already present, skipped", logPrefix, simpleFileName);
						}
						else
						{ 
							_log.WriteLine("{0}  Found \"{1}\"", logPrefix, simpleFileName);
							result.Add(new DeployFile(fileNameOnDisk));
							filesOnDiskAccepted.Add(simpleFileName, true);
						}
					}
				}
				else
				{
					_log.WriteLine("{0}  Directory \"{1}\" does not exist, skipped", logPrefix, directory);
				}
			}
			_log.WriteLine("{0}<-FindStandaloneDataFilesToDeploy found {1} file(s) #{2}", logPrefix, result.Count, 1e-3 * timer.ElapsedMilliseconds);
			return result;
		}

		/// <summary>
		/// Compare the data files from the instrument with the list of data files from the firmware package and from the local file system.
		/// The resulting list will contain only files that doesn't have matching files on the instrument.
		/// </summary>
		/// <param name="state"></param>
		/// <param name="dataFileChecksums"></param>
		/// <returns></returns>
		private List<DeployFile> FindDataFilesThatNeedsToBeDeployed(DeployerState state, FirmwarePackage usePackage, List<DeployFile> standaloneFiles, FileChecksumMap dataFileChecksums)
		{
			const string logPrefix = "> FDF. ";
			var timer = new Stopwatch();
			timer.Start();

			_log.WriteLine("{0}->FindDataFilesThatNeedsToBeDeployed", logPrefix);
			// Lowest priority - firmware package:
			var dataFilesAccepted = new Dictionary<string, bool>(StringComparer.InvariantCultureIgnoreCase);
			var dataFiles = new List<DeployFile>();
			// Standalone files come before package files in the list, and the first entry with a
			// given name is kept below.
			dataFiles.AddRange(standaloneFiles);
			if (usePackage != null)
			{
				var deployableDataFiles = usePackage.GetDataFiles(state.Instrument.DeployModules);
				dataFiles.AddRange(deployableDataFiles);
			}

			var dataFilesToDeploy = new List<DeployFile>();
			foreach (var deployFile in dataFiles)
			{
				string name;
				if (deployFile.GetType() == typeof(PackageSubFile))
				{
					name = usePackage.FileName;
				}
				else
				{
					name = deployFile.FileNameOnDisk;
				}

				if (dataFilesAccepted.ContainsKey(deployFile.FileNameToDeploy))
				{
					_log.WriteLine("{0}  Skipping file \"{1}\", overridden by higher priority version, name on disk \"{2}\"",
						logPrefix, deployFile.FileNameToDeploy, name);
					continue;
				}
				// Config.ini is never deployed as a data file, because the backup and restore
				// logic owns it.
				if (deployFile.FileNameToDeploy.Equals("Config.ini", StringComparison.InvariantCultureIgnoreCase))
				{
					// The config.ini is handled before the rest of the data files - based on an extended logic with the backup file, etc.
					_log.WriteLine("{0}  Skipping file \"{1}\", the config file have to be handled separately",
						logPrefix, deployFile.FileNameToDeploy);
					continue;
				}

				string reason = null;
				uint foundCrcOnInstrument;
				if (dataFileChecksums.TryGetValue(deployFile.FileNameToDeploy, out foundCrcOnInstrument))
				{
					if (foundCrcOnInstrument != deployFile.Checksum)
					{
						reason = string.Format("Different CRC:0x{0:x}!=0x{1:x}", foundCrcOnInstrument, deployFile.Checksum);
					}
				}
				else
				{
					reason = "Missing in instrument";
				}

				if (reason != null)
				{
					dataFilesToDeploy.Add(deployFile);
					_log.WriteLine("{0}  {1} needs to be deployed - {2}, name on disk \"{3}\"",
						logPrefix, deployFile.FileNameToDeploy, reason, name);
				}
				else
				{
					// Identical file already present.
					_log.WriteLine("{0}  Skipping {1}, an identical file is already present",
						logPrefix, deployFile.FileNameToDeploy);
				}
				
				// Even an unchanged file marks its name as taken, so a later duplicate can never
				// be deployed.
				dataFilesAccepted[deployFile.FileNameToDeploy] = true;
			}

			_log.WriteLine("{0}<-FindDataFilesThatNeedsToBeDeployed, count={1}  #{2}s", logPrefix, dataFilesToDeploy.Count, 1e-3 * timer.ElapsedMilliseconds);
			return dataFilesToDeploy;
		}

		/// <summary>
		/// Collect all required data from the instrument:
		/// + instrument information (i.e. Instrument is running locally? Firmware type)
		/// + checksums of files on the instrument.
		/// + load any firmware packages
		/// </summary>
		/// <param name="state"></param>
		private void CollectAllDeploymentData(DeployerState state, bool forceStrictBinaryInfo)
		{
			const string logPrefix = "> CADI. ";
			var totalTimer = new Stopwatch();
			totalTimer.Start();

			List<Task> startedTasks = new List<Task>();
			try
			{
				_log.WriteLine("{0}->CollectAllDeploymentInformation", logPrefix);
				using (var link = new InstrumentLink())
				{
					ConnectLink(link);

					state.Instrument.InitializeWithConnectionData(link);
					Task<FileChecksumMap> binaryChecksumsTask = null;
					Task<Version> strictVersionTask = null;

					// Binary checksums and the strict version run only for safe boot or when
					// requested. The strict version continues after the checksum task, so the two
					// do not run commands at the same time.
					if (state.Instrument.IsSafeBoot || forceStrictBinaryInfo)
					{
						// These tasks are slow, they are only necessary when SafeBoot is enabled or
						// a strict verification of the files in the %bin% folder is requested
						binaryChecksumsTask = Task.Factory.StartNew(() => GetInstrumentBinaryChecksums(state));
						startedTasks.Add(binaryChecksumsTask);

						strictVersionTask = binaryChecksumsTask.ContinueWith(antecedent => GetProductVersionFromFile(state)
						);
						startedTasks.Add(strictVersionTask);
					}
					var dataFileCrcsTask = Task.Factory.StartNew(() => GetInstrumentDataFileChecksums(state));
					startedTasks.Add(dataFileCrcsTask);

					// The instrument information is read on this thread while the checksum tasks
					// run. The package search needs the result to pick a simulator or instrument
					// path.
					var instrumentInformation = GetInstrumentInformation(state);
					state.Instrument = instrumentInformation;
					var firmwarePath = state.EnvironmentVariables.ExpandVariablesForFileName(state.Settings.FirmwarePath);
					if (state.Instrument.IsSimulator)
                    {
						firmwarePath = state.EnvironmentVariables.ExpandVariablesForFileName(state.Settings.SimulatorFirmwarePath);
                    }
					var firmwarePackageTask = Task.Factory.StartNew<FirmwarePackage>(() => LoadFirmwarePackage(state, firmwarePath));
					startedTasks.Add(firmwarePackageTask);

					// If loading the package fails, reading predecessor.Result rethrows, and the
					// bit file task fails as well.
					var firmwareFpgaBitFileTask = firmwarePackageTask.ContinueWith<FpgaBitFile>(predecessor => GetFirmwarePackageFpgaBitFile(predecessor.Result));
					startedTasks.Add(firmwareFpgaBitFileTask);

					// Get the list of files to deploy which is not part of the firmware package. (i.e. "Add project files" function)
					state.StandaloneDataFiles = FindStandaloneDataFilesToDeploy(state, state.Settings.DeployFiles);

					// Assign the results to the corresponding properties in state
					state.FirmwarePackage = firmwarePackageTask.Result;
					state.FirmwarePackageFpgaBitFile = firmwareFpgaBitFileTask.Result;
					state.DataFileChecksums = dataFileCrcsTask.Result;
					state.BinaryFileChecksums = null;
					if (binaryChecksumsTask != null)
					{
						state.BinaryFileChecksums = binaryChecksumsTask.Result;
					}
					if (strictVersionTask != null)
					{
						state.StrictProductVersion = strictVersionTask.Result; 
						_log.WriteLine("{0}StrictProductVersion={1}", logPrefix, state.StrictProductVersion.ToString());
					}

					// Check for any exceptions and propagate...
					Task.WaitAll(startedTasks.ToArray());
					startedTasks.Clear();

				} // using (var link = new InstrumentLink())
			}
			catch (Exception ex)
			{
				string errorMessage;
				ExitCode exitCode;
				DecodeException(ex, out errorMessage, out exitCode);
				state.FailureExitCode = exitCode;
				_log.WriteLine("{0}**{1} ExitCode: {2}", logPrefix, errorMessage, exitCode.ToString());
				// the caller have to handle the exception.
				throw;
			}
			finally
			{ 
				CleanupAfterTasks(startedTasks, state);
				_log.WriteLine("{0}<-CollectAllDeploymentInformation #{1}s", logPrefix, 1e-3 * totalTimer.ElapsedMilliseconds);
			}
		}

		/// <summary>
		/// Execute preparation commando on the instrument before deploying any new firmware.
		/// On sytems with integrity check/security features, it is common to use:
		/// status -vb SecurityIsNotValid=false;BinIsNotValid=false
		/// </summary>
		/// <param name="progress"></param>
		/// <param name="preparationCommands"></param>
		private void PrepareSystemForDeployment(ProgressContext progress, string preparationCommands)
		{
			var timer = new Stopwatch();
			timer.Start();
			_log.WriteLine("->PrepareSystemForDeployment");
			try
			{ 
				using (var link = new InstrumentLink())
				{
					ConnectLink(link);
					ExitCode exitCode;

					// Commands may be separated by ';' or line breaks. Split never returns an
					// empty array, so the step is divided by the number of pieces. Example: 5
					// percent over 3 pieces is about 1.67 percent each, including empty pieces.
					var commands = preparationCommands.Split(new char[] { ';', '\n', '\r' });
					if (commands.Length == 0)
                    {
						ReportProgress(progress.GetProgressAfterDoingOtherWork(Progress_DeployPreparationCommands));
						return;
                    }
					var stepPercentage = ((double) Progress_DeployPreparationCommands) / commands.Length;

					foreach (var command in commands)
                    {
						if (! string.IsNullOrWhiteSpace(command)) { 
							_log.WriteLine("  Run command: {0}", command);
							// Some or all of these commands may fail, and we can live with that...
							if (! link.TryRunCommand(command, 30000, out exitCode))
							{
								_log.WriteLine("**Command failure {0} - ignored", exitCode.ToString());
							}
						}
						ReportProgress(progress.GetProgressAfterDoingOtherWork(stepPercentage));
					}
				}
			}
			finally 
			{
				_log.WriteLine("<-PrepareSystemForDeployment #{0}s", 1e-3 * timer.ElapsedMilliseconds);
			}
		}


		/// <summary>
		/// Version control. Check if firmware deployment is required.
		/// 
		/// Compares versions between the firmware package and the instrument.
		/// Compares CRC's if binary checksums from the instrument are available.
		/// 
		/// If any differences are detected, this method returns true.
		/// 
		/// </summary>
		/// <param name="state"></param>
		/// <returns></returns>
		private bool CheckIfDeploymentIsNeeded(DeployerState state, FirmwarePackage usePackage, FileChecksumMap binaryChecksums)
		{ 
			if (usePackage == null)
			{
				_log.WriteLine("");
				return false;
			}

			_log.WriteLine("Compare installed firmware version {0} with version in firmware package {1}", state.Instrument.ProductVersion.ToString(), state.FirmwarePackageVersion.ToString());
			if (state.Settings.VersionPolicy == VersionPolicy.None)
			{
				_log.WriteLine("Versions doesn't matter, VersionPolicy=None");
				return false;
			}

			var instrumentFirmwareVersion = state.Instrument.ProductVersion;
			if (state.Instrument.IsSafeBoot)
			{
				instrumentFirmwareVersion = state.StrictProductVersion;
				_log.WriteLine("Safe boot - Use ProductVersion: {0} obtained with the 'ver' command from the %Bin% directory", instrumentFirmwareVersion.ToString());
			}

			// When versions match, a binary checksum map is only available after a strict
			// collection, such as manual deployment or safe boot. Only then are the %bin% files
			// compared one by one.
			if (state.FirmwarePackageVersion == instrumentFirmwareVersion)
			{
				_log.WriteLine("Versions are identical");
				if (binaryChecksums == null)
				{
					return false;
				}

				_log.WriteLine("Do strict comparison files in the %BIN% directory with the files in the package.");
				bool mismatchesDetected = false;
				var packageBinaryFiles = usePackage.GetBinaryFiles();
				// A differing file count alone forces redeployment. This catches extra files on
				// the instrument that the per file loop below cannot see.
				if (packageBinaryFiles.Length != binaryChecksums.Count)
				{
					// Something of extra files was deployed... or something is missing, re-deploy!
					_log.WriteLine("**File count mismatch, {0} files in instrument, {1} files in firmware package", binaryChecksums.Count, packageBinaryFiles.Length);
					mismatchesDetected = true;
				}

				foreach (var binFile in packageBinaryFiles)
				{
					uint crc;
					if (binaryChecksums.TryGetValue(binFile.FileNameToDeploy, out crc))
					{
						if (binFile.Checksum != crc)
						{
							_log.WriteLine("**Checksum mismatch for {0} - 0x{1} != 0x{2}", binFile.FileNameToDeploy, binFile.Checksum, crc);
							mismatchesDetected = true;
						}
					}
					else
					{
						_log.WriteLine("**Missing file {0}", binFile.FileNameToDeploy);
						mismatchesDetected = true;
					}
					// Each package sub file is disposed once it has been compared.
					binFile.Dispose();
				}
				if (mismatchesDetected)
				{
					_log.WriteLine("Mismatches detected, deployment needed");
				}
				else
				{
					_log.WriteLine("Files in the %BIN% are identical to the files in the firmware package");
				}

				return mismatchesDetected;
			}

			// At this point the versions differ and the instrument is not older, so it runs newer
			// firmware than the package.
			if (instrumentFirmwareVersion < state.FirmwarePackageVersion)
			{
				_log.WriteLine("Installed firmware version is older and needs to be updated");
				return true; // Update needed
			}

			_log.WriteLine("Installed firmware version is newer...");
			if (state.Settings.VersionPolicy == VersionPolicy.ForthDigitMayDiffer)
			{
				var ignoreVersion = new Version(instrumentFirmwareVersion.Major, instrumentFirmwareVersion.Minor, instrumentFirmwareVersion.Build);
				var newVersion = new Version(state.FirmwarePackageVersion.Major, state.FirmwarePackageVersion.Minor, state.FirmwarePackageVersion.Build);
				if (ignoreVersion == newVersion)
				{
					_log.WriteLine("...Difference only in forth digit, we don't care. VersionPolicy=ForthDigitMayDiffer");
					return false; // Difference only in the systems fourth digit...
				}
			}
			// PcDecides deploys the package version even when that is a downgrade.
			if (state.Settings.VersionPolicy == VersionPolicy.PcDecides)
			{
				_log.WriteLine("...Difference detected, deploy PC version. VersionPolicy=PcDecides");
				return true;
			}

			_log.WriteLine("...Version is not supported");
			// With MustBeIdentical, or with ForthDigitMayDiffer and more than the fourth part
			// differing, newer instrument firmware cannot be handled and the connection fails.
			throw new DeploymentException(
				string.Format("The installed firmware version {0}, is not supported.\nOnly versions up until version {1} are supported.", instrumentFirmwareVersion.ToString(), state.FirmwarePackageVersion.ToString()),
				new ExitCode(EXIT_CODE_BASE, (int)InstrumentCommunicationExitCodes.FirmwareVersionNotSupported));
		}

		/// <summary>
		/// Check if the FPGA needs to be updated.
		/// This method compares the version number of the package, with the version detected on the instrument.
		/// </summary>
		/// <param name="state"></param>
		/// <returns></returns>
		private bool CheckIfFpgaNeedsToBeFlashed(DeployerState state)
		{
			// FPGA flashing needs both a bit file in the package and a version reported by the
			// instrument. Without the instrument version no comparison is possible and flashing is
			// skipped.
			if ((state.FirmwarePackageFpgaBitFile != null) && state.Instrument.IsFpgaVersionAvailable)
			{
				if (!state.FirmwarePackageFpgaBitFile.Version.Equals(state.Instrument.FpgaVersion))
				{
					_log.WriteLine("The FPGA firmware needs to be updated. Instrument: {0} != Package:{1}", state.Instrument.FpgaVersion, state.FirmwarePackageFpgaBitFile.Version);
					// A difference that remains after this exact bit file version was already
					// flashed and the instrument rebooted means the flash did not take. The run
					// fails instead of flashing again on every connection.
					if (state.PersistentState.CheckIfFpgaVersionWasAlreadyDeployed(state.FirmwarePackageFpgaBitFile.Version))
					{
						var failureReason = string.Format("Unsuccessful FPGA deployment. The FPGA version number was not updated after reboot.");
						_log.WriteLine("**{0}", failureReason);
						throw new DeploymentException(failureReason, InstrumentCommunicationExitCodes.FPGAVersionNumberNotUpdated);
					}
					return true;
				}
				_log.WriteLine("The FPGA firmware (version {0}) is up to date.", state.Instrument.FpgaVersion);
			}
			else
			{
				if (!state.Instrument.IsFpgaVersionAvailable)
				{
					_log.WriteLine("**No FPGA firmware version information is available from the instrument. FPGA deployment disabled.");
				}
				else if (state.FirmwarePackageFpgaBitFile == null)
				{
					_log.WriteLine("No FPGA firmware included in the firmware pacakge.");
				}
				else
				{
					_log.WriteLine("**FPGA firmware check disabled due to an unknown reason!!!!");
				}
			}

			return false;
		}

		/// <summary>
		/// If the instrument requires an FPGA firmware update, we expect the package to come with the FPGA bit file.
		/// </summary>
		/// <param name="package"></param>
		/// <returns></returns>
		private PackageSubFile GetFpgaBitFileFromFirmwarePackage(FirmwarePackage package)
		{
			// Exactly one FPGA*.bit file is required here. Zero or several files throw instead of
			// guessing which image to flash.
			var fpgaFiles = package.GetMatchingFilesInDirectory("Bin", "FPGA*.bit");
			if (fpgaFiles.Length != 1)
			{
				string result = string.Format("Invalid number of FPGA files ({0}) in firmware package", fpgaFiles.Length);
				_log.WriteLine("**{0}", result);
				throw new DeploymentException(result, InstrumentCommunicationExitCodes.FirmwarePackageInvalidNumberOfFPGABitFiles);
			}
			return fpgaFiles[0];
		}

		/// <summary>
		/// Download all data files to the instrument.
		/// </summary>
		/// <param name="state"></param>
		/// <param name="dataFilesToDeploy"></param>
		private void DeployDataFiles(DeployerState state, ProgressContext progress, List<DeployFile> dataFilesToDeploy, CancellationToken cancelToken)
		{
			const string logPrefix = "> DF. ";
			var totalTimer = new Stopwatch();
			totalTimer.Start();
			try
			{
				_log.WriteLine("{0}->DeployDataFiles count={1}", logPrefix, dataFilesToDeploy.Count);
				using (var link = new InstrumentLink())
				{
					ConnectLink(link);

					foreach (var dataFileToDeploy in dataFilesToDeploy)
					{
						if (cancelToken.IsCancellationRequested)
						{
							_log.WriteLine("{0}  **Cancel", logPrefix);
							cancelToken.ThrowIfCancellationRequested();
							return;
						}
						DownloadFile(logPrefix, link, 
							dataFileToDeploy.GetStream(), "%data%"+dataFileToDeploy.FileNameToDeploy, true);
						ReportProgress(progress.GetProgressAfterDeployingBytes(dataFileToDeploy.SizeInBytes));
					}
				}
			}
			finally 
			{
				_log.WriteLine("{0}<-DeployDataFiles #{1}s", logPrefix, 1e-3 * totalTimer.ElapsedMilliseconds);
			}
		}

		/// <summary>
		/// Download all binary files to the instrument
		/// </summary>
		/// <param name="state"></param>
		/// <param name="binaryFilesToDeploy"></param>
		private void DeployBinaryFiles(DeployerState state, ProgressContext progress, List<DeployFile> binaryFilesToDeploy, CancellationToken cancelToken)
		{
			const string logPrefix = "> BF. ";
			var totalTimer = new Stopwatch();
			totalTimer.Start();
			try
			{
				_log.WriteLine("{0}->DeployBinaryFiles count={1}", logPrefix, binaryFilesToDeploy.Count);
				using (var link = new InstrumentLink())
				{
					ConnectLink(link);

					// First delete old binary files
					ExitCode exitCode;
					// All of %bin% is cleared first, so files left over from an older package
					// cannot remain next to the new set.
					if (! link.TryRunCommand("Del %Bin%*.*", 10000, out exitCode))
					{
						if (exitCode.IsConnectionLost)
                        {
							_log.WriteLine("{0}connection lost", logPrefix);
							// A lost connection ends the copy quietly. The lost connection is
							// picked up by later steps.
							return;
                        }
						// This exit code is treated as an empty %bin% directory, and deployment
						// continues.
						if (exitCode.Equals(1004, 3))
						{
							// Bin directory was empty, continue quietly.
							_log.WriteLine("{0}The bin directory is empty.", logPrefix);
						}
						else
						{
							var failureMessage = "Failed to delete old binary files";
							_log.WriteLine("{0}**{1}", logPrefix, failureMessage);
							state.FailureExitCode = exitCode;
							throw new DeploymentException(failureMessage, exitCode);
						}
						// The delete step's progress is only reported inside the failure branch.
						ReportProgress(progress.GetProgressAfterDoingOtherWork(Progress_DeleteBinFilesPercent)); 
						_log.WriteLine("{0}Binary files deleted #{1}s", logPrefix, 1e-3 * totalTimer.ElapsedMilliseconds);
					}

					// Put the Instrument.exe to the end.. so if the deployment is stopped now, an incomplete set of binaries is detected on the next deployment
					var filesInNotInstrumentExeOrder = new List<DeployFile>();
					DeployFile instrumentExeFile = null;
					foreach (var binaryFileToDeploy in binaryFilesToDeploy)
					{
						if (binaryFileToDeploy.FileNameToDeploy.Equals("Instrument.exe", StringComparison.InvariantCultureIgnoreCase))
                        {
							instrumentExeFile = binaryFileToDeploy;
                        }
						else 
                        { 
							filesInNotInstrumentExeOrder.Add(binaryFileToDeploy);
						}
					}
					if (instrumentExeFile != null)
                    {
						filesInNotInstrumentExeOrder.Add(instrumentExeFile);
                    }

					foreach (var binaryFileToDeploy in filesInNotInstrumentExeOrder)
					{
						if (cancelToken.IsCancellationRequested)
						{
							_log.WriteLine("{0}  **Cancel", logPrefix);
							cancelToken.ThrowIfCancellationRequested();
							return;
						}

						DownloadFile(logPrefix, link, 
							binaryFileToDeploy.GetStream(), "%bin%"+binaryFileToDeploy.FileNameToDeploy, false);
						ReportProgress(progress.GetProgressAfterDeployingBytes(binaryFileToDeploy.SizeInBytes));
					}
				}
			}
			finally 
			{
				_log.WriteLine("{0}<-DeployBinaryFiles #{1}s", logPrefix, 1e-3 * totalTimer.ElapsedMilliseconds);
			}
		}

		/// <summary>
		/// Flash FPGA with the sub file fpgaBitFileToDeploy, if fpgaBitFileToDeploy != null
		/// Then downloads the package.PackageFpgaBitFile to the instrument and executes
		/// "FPGAUpdate -n "-f%bin%xxxx.yyy".
		/// 
		/// These commands are executed on a separate InstrumentLink which causes the
		/// remaining instrument to continue operating normally while the FPGA is flashed.
		/// 
		/// Keeps track of the executing command to provide a progress bar to the client (0...100).
		/// </summary>
		/// <param name="state"></param>
		/// <param name="progress"></param>
		/// <param name="fpgaBitFileToDeploy"></param>
		private void FlashFPGA(DeployerState state, ProgressContext progress, PackageSubFile fpgaBitFileToDeploy)
		{
			const string logPrefix = "> FF. ";
			var timer = new Stopwatch();
			timer.Start();
			try
			{
				_log.WriteLine("{0}->FlashFPGA", logPrefix);
				using (var link = new InstrumentLink())
				{
					ConnectLink(link);
					if (fpgaBitFileToDeploy != null)
					{
						// Deploy the bitfile to the instrument.
						DownloadFile(logPrefix, link, fpgaBitFileToDeploy.GetStream(), 
							"%bin%" + state.FirmwarePackageFpgaBitFile.FileName, false);
					}

					// The progress share per second of estimated flash time. Example: 70 percent
					// over an estimated 35 s gives 2 percent per one second wait.
					var estimatedSecs = state.FirmwarePackageFpgaBitFile.EstimatedFlashTime;
					double fpgaStepPercentage = ((double) Progress_FlashFPGAPercent) / estimatedSecs;

					int progressPercentage = 0;
					var flashFpgaCommand = string.Format("FPGAUpdate -n \"-f%bin%{0}\"", state.FirmwarePackageFpgaBitFile.FileName);
					_log.WriteLine("{0}Running: {1}", logPrefix, flashFpgaCommand);
					link.StartCommand(flashFpgaCommand);
					// Once FPGAUpdate has started, the later reboot uses the plain "reset" command
					// instead of "reset -mr".
					state.HardRebootNeeded = true;
					// The loop wakes at least once a second to move the bar. It stops adding
					// progress once the 70 percent share is used, even if FPGAUpdate is still
					// running.
					while(progressPercentage < Progress_FlashFPGAPercent && link.IsBusy)
					{
						// FPGAUpdate is closely monitored based on the Link.IsBusy state combined
						// with a timer to monitor the command execution, to track the progress bar
						// to the Client.
						link.ReadyWaitHandle.WaitOne(1000);
						ReportProgress(progress.GetProgressAfterDoingOtherWork(fpgaStepPercentage));
					}
					// This waits without a timeout until FPGAUpdate has finished, so its final
					// exit code is read.
					link.ReadyWaitHandle.WaitOne(); // Pick up the FPGAUpdate exit code. (i.e. aborted, failed, success...)
					var exitCode = link.LastExitCode;
					_log.WriteLine("{0}Finished: {1}", logPrefix, exitCode.ToString());

					// A lost connection during flashing is not treated as a failure. The flashed
					// version is still recorded below.
					if (! exitCode.IsConnectionLost)
					{ 
						if (exitCode.IsError)
						{
							var failureMessage = string.Format("Failed to flash FPGA, error: {0}", exitCode);
							_log.WriteLine("**{0}", failureMessage);
							throw new DeploymentException(failureMessage, exitCode);
						}
					}

					// The recorded version lets the next run notice that the instrument still
					// reports the old FPGA version after the reboot. CheckIfFpgaNeedsToBeFlashed
					// then throws instead of flashing again.
					state.PersistentState.DeployedFpgaVersion = state.FirmwarePackageFpgaBitFile.Version;
					ReportProgress(progress.GetProgressAfterDoingOtherWork(100));
                }
			}
			catch(Exception ex)
            {
				_log.WriteLine("{0} Exception: {1}", logPrefix, ex.ToString());
				throw; // very fatal
            }
			finally 
			{
				_log.WriteLine("{0}<-FlashFPGA #{1}s", logPrefix, 1e-3 * timer.ElapsedMilliseconds);
			}
		}

		/// <summary>
		/// Deploy files to the instrument.
		/// 
		/// Binary files are deployed in the background while the data files are deployed in the foreground.
		/// Afterwards the FPGA is flashed if needed and the instrument is rebooted if needed.
		/// </summary>
		/// <param name="state"></param>
		/// <param name="binaryFilesToDeploy"></param>
		/// <param name="dataFilesToDeploy"></param>
		private void DeployFirmware(DeployerState state, List<DeployFile> binaryFilesToDeploy, List<DeployFile> dataFilesToDeploy, PackageSubFile fpgaBitFileToDeploy,
			bool automaticDeployment)
		{
			ProgressContext progress;
			var timer = new Stopwatch();
			timer.Start();
			var cancelSource = new CancellationTokenSource();
			ExitCode failureExitCode = new ExitCode();
			string failureErrorMessage = "";
			List<Task> startedTasks = new List<Task>();
			try
			{
				var suffix = "";
				if (fpgaBitFileToDeploy != null)
                {
					suffix = ", flashing FPGA";
                }
				_log.WriteLine("->DeployFirmare: {0} binaries, {1} data files{2}", binaryFilesToDeploy.Count, dataFilesToDeploy.Count, suffix);

				var persistentStateSaysDeployed = state.PersistentState.SuccessfullyDeployedVersion;
				if (!persistentStateSaysDeployed.Equals(new Version()))
				{
					_log.WriteLine("Successfully deployed firmware version: {0}", persistentStateSaysDeployed);
				}

				// Exclusive system access is held for the whole deployment, including the reboot.
				// Other clients cannot open links to this instrument until the booker is disposed.
				using (ResourceBooker.ClaimExclusiveSystemAccess(state, InstrumentAddressOrThrowConnectionLost, _log))
				{
					// The progress budget for fixed steps is added up before any work starts.
					// Example: binaries plus a reboot plus preparation commands plus FPGA gives 2
					// + 10 + 5 + 70 = 87 step percent. The byte based copy progress covers the
					// rest.
					int progressCompletedBaseOnSteps = 0;
					if (binaryFilesToDeploy.Count > 0) { progressCompletedBaseOnSteps += Progress_DeleteBinFilesPercent; }
					// An automatic run that is about to deploy the very version recorded as
					// already deployed to this same instrument id means the instrument still
					// reports an older version. Outside safe boot this is treated as another
					// application having replaced the firmware concurrently, and the run aborts
					// instead of redeploying in a loop.
					if (automaticDeployment && 
						state.PersistentState.SuccessfullyDeployedVersion.Equals(state.FirmwarePackageVersion) &&
						state.PersistentState.SuccessfullyDeployedOnInstrumentId == state.Instrument.InstrumentId &&
						!state.Instrument.IsSafeBoot)
					{
						// But we haven't seen the new firmware version reported yet!!?!
						// Dangerous situation: Another application must have downloaded the firmware version quicker than us
						throw new DeploymentException(
							string.Format("Firmware package version {0} has already been deployed.\nSomething else seems to be downloading firmware version {1}.",
							_persistentState.SuccessfullyDeployedVersion, state.Instrument.ProductVersion),
							InstrumentCommunicationExitCodes.SomeoneChangedTheFirmwareVersion);
					}

					// A new Startup.seq only takes effect after a restart, so deploying it forces
					// a reboot.
					if (dataFilesToDeploy.FirstOrDefault(f => f.FileNameToDeploy.Equals("Startup.seq", StringComparison.InvariantCultureIgnoreCase))!=null)
					{
						state.RebootNeeded = true;	// deploying new data files
					}

					if (state.RebootNeeded) { progressCompletedBaseOnSteps += Progress_RebootPercent; }
					if (! string.IsNullOrWhiteSpace(state.Settings.DeploymentPreparationCommands)) { progressCompletedBaseOnSteps += Progress_DeployPreparationCommands; }
					if (fpgaBitFileToDeploy != null) { progressCompletedBaseOnSteps += Progress_FlashFPGAPercent; }

					long totalDeployableSizeInBytes = DeployFile.GetTotalSizeOfFiles(binaryFilesToDeploy);
					totalDeployableSizeInBytes += DeployFile.GetTotalSizeOfFiles(dataFilesToDeploy);
					progress = new ProgressContext(totalDeployableSizeInBytes, progressCompletedBaseOnSteps, _log);

					if (!string.IsNullOrWhiteSpace(state.Settings.DeploymentPreparationCommands))
						PrepareSystemForDeployment(progress, state.Settings.DeploymentPreparationCommands);

					Task deployBinFilesTask = null;
					// Binaries are copied on a background task while data files are copied on this
					// thread. Each copy uses its own InstrumentLink, and both advance the same
					// ProgressContext.
					if (binaryFilesToDeploy.Count > 0)
					{
						// start binary deployment in the background.
						// deploy data files in the foreground.
						deployBinFilesTask = 
							Task.Factory.StartNew(() => DeployBinaryFiles(state, progress, binaryFilesToDeploy, cancelSource.Token), cancelSource.Token);
						startedTasks.Add(deployBinFilesTask);
					}

					if (dataFilesToDeploy.Count > 0)
					{
						DeployDataFiles(state, progress, dataFilesToDeploy, cancelSource.Token);
					}

					if (deployBinFilesTask != null)
					{
						// Wait() rethrows a binary deployment failure as an AggregateException.
						// The caller unwraps it to its inner exception.
						deployBinFilesTask.Wait();
					}

					if (fpgaBitFileToDeploy != null)
					{
						// When binaries are deployed, the FPGA bit file is already in %bin%
						// because it is one of the package's binary files. Passing null makes
						// FlashFPGA skip a second download and only run FPGAUpdate.
						if (binaryFilesToDeploy.Count > 0)
                        {
							fpgaBitFileToDeploy = null; // the bit file has already been deployed with the binary files
                        }
						FlashFPGA(state, progress, fpgaBitFileToDeploy);
					}

					// The deployed version and instrument id are recorded before the reboot. The
					// next automatic run uses them to detect a version that never showed up after
					// the reboot.
					_persistentState.SuccessfullyDeployedVersion = state.FirmwarePackageVersion;
					_persistentState.SuccessfullyDeployedOnInstrumentId = state.Instrument.InstrumentId;
					_log.WriteLine("Deployed: {0}", _persistentState.SuccessfullyDeployedVersion);

					// Only runs that need a reboot leave the persistent state in place. Without a
					// reboot it is reset at once, so RebootCount and the recorded FPGA version do
					// not survive into the next run.
					if (state.RebootNeeded)
					{
						// Report pseudo progress while the system is rebooting.
						var rebootProgressCounter = Task.Factory.StartNew( 
							() => {
								// The loop sleeps 100 ms per pass, so a counter of 9 adds 1
								// percent about every 900 ms. Example: 10 s of rebooting moves the
								// bar about 11 percent, and it stops at 100.
								var counter = 0;
								while (! cancelSource.Token.IsCancellationRequested)
								{
									Thread.Sleep(100);
									if ((++counter) >= 9)
									{
										var nextProgress = progress.GetProgressAfterDoingOtherWork(1);
										ReportProgress(nextProgress);
										if (nextProgress >= 100)
                                        {
											return;
                                        }
										counter = 0;
									}
								}
							}, cancelSource.Token);
						startedTasks.Add(rebootProgressCounter);

						Reboot(state);
						// Rebooting usually ends with a lost connection. Cancelling here stops the
						// pseudo progress once Reboot returns, whatever the outcome.
						cancelSource.Cancel(); // Terminate any reset Progress
						rebootProgressCounter.Wait();
					}
					else 
					{
						state.PersistentState.Reset();
					}
					ReportProgress(100);
				} // ResourceBooker
			}
			catch (Exception ex)
			{
				DecodeException(ex, out failureErrorMessage, out failureExitCode);
				state.FailureExitCode = failureExitCode;
				throw;
			}
			finally 
			{
				// This runs on every exit path, so the reboot progress task and the background
				// binary task observe cancellation before CleanupAfterTasks waits for them.
				// Otherwise that wait could block.
				cancelSource.Cancel();
				CleanupAfterTasks(startedTasks, state);
				// failureExitCode stays empty on success, so the client gets a success result.
				// ReportDeploymentReady reports at most once per state.
				ReportDeploymentReady(state, failureExitCode, failureErrorMessage);
				_log.WriteLine("<-DeployFirmare #{0}s", 1e-3 * timer.ElapsedMilliseconds);
			}
		}

		/// <summary>
		/// Determines if any deployment is needed, and runs this automatically - this is always done after the connect.
		/// </summary>
		/// <param name="state"></param>
		private void DeployFirmareAutomaticallyIfNeeded(
			DeployerState state, FirmwarePackage package, 
			List<DeployFile> standaloneDataFiles, FileChecksumMap dataFileChecksums, FileChecksumMap binaryFileChecksums)
		{
			var timer = new Stopwatch();
			timer.Start();
			try
			{
				_log.WriteLine("->DeployFirmareAutomaticallyIfNeeded");
				if (state.Settings.VersionPolicy == VersionPolicy.None)
				{
					_log.WriteLine("Deployment disabled, VersionPolicy=None");
					return;
				}
				if (!state.Instrument.IsDeployEnabled)
				{
					_log.WriteLine("Deployment disabled from instrument, IsDeployEnabled=False");
					return;
				}

				var binaryFilesToDeploy = new List<DeployFile>();
				if (CheckIfDeploymentIsNeeded(state, package, binaryFileChecksums))
				{
					if (state.Settings.AutoDeploy)
					{
						binaryFilesToDeploy.AddRange(package.GetBinaryFiles());
						state.RebootNeeded = true;
					}
					else
					{
						var failureMessage = "The firmware binary files needs to be updated";
						_log.WriteLine("**{0}", failureMessage);
						throw new DeploymentException(failureMessage, InstrumentCommunicationExitCodes.FirmwareNeedsToBeUpdated);
					}
				}

				var dataFilesToDeploy = FindDataFilesThatNeedsToBeDeployed(state, package, standaloneDataFiles, dataFileChecksums);
				if (dataFilesToDeploy.Count > 0 && !state.Settings.AutoDeploy)
				{
					var failureMessage = "The firmware data/configuration files needs to be updated";
					_log.WriteLine("**{0}", failureMessage);
					throw new DeploymentException(failureMessage, InstrumentCommunicationExitCodes.FirmwareDataNeedsToBeUpdated);
				}

				bool doFpgaUpdate = CheckIfFpgaNeedsToBeFlashed(state);
				PackageSubFile fpgaBitFileToDeploy = null;
				if (doFpgaUpdate)
				{
					fpgaBitFileToDeploy = GetFpgaBitFileFromFirmwarePackage(package);
					if (state.Settings.AutoDeploy)
					{
						state.RebootNeeded = true;
					}
					else
					{
						var failureMessage = "The FPGA firmware needs to be updated";
						_log.WriteLine("**{0}", failureMessage);
						throw new DeploymentException(failureMessage, InstrumentCommunicationExitCodes.FirmwareFPGANeedsToBeUpdated);
					}
				}

				if (binaryFilesToDeploy.Count == 0 && dataFilesToDeploy.Count == 0 && !doFpgaUpdate)
				{
					_log.WriteLine("The firmware is completely up to date");
					return;
				}

				if (state.Instrument.IsDeployBusy)
				{
					// The instrument has been preparred for deployment from an external application...
					// get out of here, and wait for the other application to complete.
					var msg = "Firmware version conflict. Needs to update firmware that is required/approved by other application";
					// The other application owns the pending reboot. Clearing the flag keeps this
					// run from rebooting the instrument underneath it.
					state.RebootNeeded = false;
					throw new DeploymentException(msg, InstrumentCommunicationExitCodes.DifferentFirmwareVersionsRequiredByClients);
				}

				// The connection shows Loading from here on. InitiateConnection turns Loading into
				// Online only after a run without errors and without a pending reboot.
				_connection.State = ConnectionState.Loading;
				DeployFirmware(state, binaryFilesToDeploy, dataFilesToDeploy, fpgaBitFileToDeploy, true); //RebootNeeded&PersistentState handled here
			}
			catch(AggregateException ex)
			{
				// Only the first inner exception is rethrown, so callers decode the real failure.
				// Its original stack trace is lost.
				if (ex.InnerException != null)
					throw ex.InnerException;
				throw;
			}
			finally
			{
				_log.WriteLine("<-DeployFirmareAutomaticallyIfNeeded #{0}s", 1e-3 * timer.ElapsedMilliseconds);
			}
		}

		/// <summary>
		/// Initiate a new connection to the instrument.
		/// Handles configuration backup/restore.
		/// Collects instrument information.
		/// Handles automatic firmware deployment if enable and it is needed.
		/// 
		/// </summary>
		/// <param name="state"></param>
		private void InitiateConnection(DeployerState state)
		{
			List<Task> startedTasks = new List<Task>();
			try
			{
				StartNewLogSession(state);
				_stopwatch.Restart();
				_log.WriteLine("->InitiateConnection");
				using (var link = new InstrumentLink())
				{
					ConnectLink(link);
					state.Instrument.InitializeWithConnectionData(link);

					var timeSyncTask = Task.Factory.StartNew(() => SynchronizeInstrumentTime());
					startedTasks.Add(timeSyncTask);

					var removeSafeBootCounterTask = Task.Factory.StartNew(() => RemoveSafeBootCounter());
					startedTasks.Add(removeSafeBootCounterTask);

					// Time sync, safe boot counter removal and config backup run alongside data
					// collection, each on its own link. A restore task returned by the config step
					// is started once they have finished.
					var instrumentConfigTask = Task.Factory.StartNew(() => BackupOrRestoreInstrumentConfigFileIfNeeded(state));
					startedTasks.Add(instrumentConfigTask);

					CollectAllDeploymentData(state, false);

					Task.WaitAll(startedTasks.ToArray());
					startedTasks.Clear();

					var restoreConfigTask = instrumentConfigTask.Result;
					if (restoreConfigTask != null)
					{
						restoreConfigTask.Start();
						startedTasks.Add(restoreConfigTask);
						restoreConfigTask.Wait();
						startedTasks.Clear();
					}

					DeployFirmareAutomaticallyIfNeeded(state, state.FirmwarePackage, state.StandaloneDataFiles, state.DataFileChecksums, state.BinaryFileChecksums);

					if (state.Settings.ConnectionFailureOnStartupErrors)
					{
						state.PropagateStartupExitCodeToFailureExitCode();
					}

					_log.WriteLine("State: RebootNeeded={0}, state.FailureExitCode={1}, state.RebootCount={2}, ConnectionState={3}", state.RebootNeeded, state.FailureExitCode.ToString(), state.PersistentState.RebootCount, link.ConnectionState);
					// Persistent state is cleared and the connection set Online only when no
					// reboot is pending and nothing failed. A pending reboot leaves the state in
					// place for the next connection.
					if (!state.RebootNeeded && 
						!state.FailureExitCode.IsError)
					{
						if (link.ConnectionState == ConnectionState.Initiating ||
							link.ConnectionState == ConnectionState.Loading)
						{ 
							// then the instrument is up and has been properly been set up.
							_persistentState.Reset();
							_persistentState.ResetSuccessfullyDeployedVersion();
							_log.WriteLine("Successfully Deployed, {0}", Log.Timestamp);
							_connection.State = ConnectionState.Online;
							_log.WriteLine("State: ConnectionState={0}", link.ConnectionState);
						}
					}
				}
			}
			catch (Exception ex)
			{
				string errorMessage;
				ExitCode exitCode;
				DecodeException(ex, out errorMessage, out exitCode);
				state.FailureExitCode = exitCode;
				//We shouldn't throw an exception. An exception wont be visible
				//to the client when called on a different thread ...
				if (exitCode.IsConnectionLost)
				{
					_connection.State = ConnectionState.Offline;
				}
				else
				{
					_connection.LastConnectionFailureExitCode = exitCode;
					_connection.State = ConnectionState.Failure;
				}
			}
			finally 
			{
				_log.WriteLine("<-InitiateConnection #{0}s, ExitCode: {1}, {2}", 1e-3 * _stopwatch.ElapsedMilliseconds, state.FailureExitCode, Log.Timestamp);
				CleanupAfterTasks(startedTasks, state); // just for safety...
				_connection.ConnectionData.StartupExitCodes = state.Instrument.StartupExitCodes.ToArray();
				Instrument = state.Instrument;
				// Cleanup only runs while the connection is still at least Initiating. An Offline
				// connection after a lost link skips the reboot and the DeployBusy handshake.
				if (_connection.State >= ConnectionState.Initiating)
				{
					if (state.RebootNeeded)
					{
						// Perform this reboot!
						try
						{
							Reboot(state);
						}
						catch { } // Ignore errors - we have no way to recover from this error...
					}
					else
					{
						state.PersistentState.Reset();
						DisableFirmwareUpdatesByOthers(state);
						if (state.FailureExitCode.IsError)
						{
							_connection.LastConnectionFailureExitCode = state.FailureExitCode;
							_connection.State = ConnectionState.Failure;
						}
					}
				}
				state.Dispose();
			}
		}

		/// <summary>
		/// Explicit deployment - trigged by the client/user.
		/// </summary>
		/// <param name="state"></param>
		private void ManualDeployment(DeployerState state)
		{
			string returnedFailureMessage = null;
			_stopwatch.Restart();
			bool isReadyReportedFromFinally = true;
			try
			{
				// Manual deployment always deploys what differs. A None policy is raised to
				// MustBeIdentical so that the versions are compared at all.
				state.Settings.AutoDeploy = true;
				if (state.Settings.VersionPolicy == VersionPolicy.None)
				{
					state.Settings.VersionPolicy = VersionPolicy.MustBeIdentical;
				}
				StartNewLogSession(state);
				_log.WriteLine("->ManualDeployment");
				CollectAllDeploymentData(state, true);
				DeployFirmareAutomaticallyIfNeeded(state, state.FirmwarePackage, state.StandaloneDataFiles, state.DataFileChecksums, state.BinaryFileChecksums);
			}
			catch (Exception ex)
			{
				ExitCode returnedExitCode;
				DecodeException(ex, out returnedFailureMessage, out returnedExitCode);
				state.FailureExitCode = returnedExitCode;
			}
			finally 
			{
				_log.WriteLine("<-ManualDeployment #{0}s", 1e-3 * _stopwatch.ElapsedMilliseconds);
				if (isReadyReportedFromFinally)
				{
					ReportDeploymentReady(state, state.FailureExitCode, returnedFailureMessage);
				}
				state.Dispose();
			}
		}

		/// <summary>
		/// Bypass the automatic deployment, and directly use a particular firmware package.
		/// </summary>
		/// <param name="state"></param>
		/// <param name="firmwarePackageFileName"></param>
		private void DeploySpecificFirmwarePackage(DeployerState state, string firmwarePackageFileName)
		{
			string returnedFailureMessage = null;
			_stopwatch.Restart();
			bool isReadyReportedFromFinally = true;
			try
			{
				StartNewLogSession(state);
				_log.WriteLine("->DeploySpecificFirmwarePackage \"{0}\"", firmwarePackageFileName);
				state.FailureExitCode.Clear();
				// Trying to deploy a specific firmware package...
				state.FirmwarePackage = FirmwarePackage.Open(firmwarePackageFileName, FileAccess.Read);
				state.Instrument = GetInstrumentInformation(state);
				CheckIfFirmwarePacketCanBeUsed(state, state.FirmwarePackage);
				state.FirmwarePackageFpgaBitFile = GetFirmwarePackageFpgaBitFile(state.FirmwarePackage);

				// Every binary and module data file in the package is deployed, and the instrument
				// is rebooted, whatever the checksums say.
				state.RebootNeeded = true; // This procedure always updates everything - and just to make sure the system is clean...
				var binaryFilesToDeploy = new List<DeployFile>();
				var dataFilesToDeploy = new List<DeployFile>();
				binaryFilesToDeploy.AddRange(state.FirmwarePackage.GetBinaryFiles());
				dataFilesToDeploy.AddRange(state.FirmwarePackage.GetDataFiles(state.Instrument.DeployModules));
				PackageSubFile fpgaBitFileToDeploy = null;
				if (CheckIfFpgaNeedsToBeFlashed(state))
				{
					fpgaBitFileToDeploy = GetFpgaBitFileFromFirmwarePackage(state.FirmwarePackage);
				}
				// From here on DeployFirmware reports the result, so the finally block must not
				// report again.
				isReadyReportedFromFinally = false;
				DeployFirmware(state, binaryFilesToDeploy, dataFilesToDeploy, fpgaBitFileToDeploy, false);
			}
			catch (Exception ex)
			{
				ExitCode returnedExitCode;
				DecodeException(ex, out returnedFailureMessage, out returnedExitCode);
				state.FailureExitCode = returnedExitCode;
			}
			finally 
			{
				_log.WriteLine("<-DeploySpecificFirmwarePackage #{0}s", 1e-3 * _stopwatch.ElapsedMilliseconds);
				if (isReadyReportedFromFinally)
				{
					ReportDeploymentReady(state, state.FailureExitCode, returnedFailureMessage);
				}
				state.Dispose();
			}
		}

		/// <summary>
		/// Deployer thread entry point. Claims exclusive deployer access and executes the request.
		/// </summary>
		/// <param name="requestObject"></param>
		private void DeployerThreadProcedure(object requestObject)
		{
			var request = (DeployerRequest)requestObject;
			_log.WriteLine("->Deployer thread id=0x{0:x}  {1}", Thread.CurrentThread.ManagedThreadId, Log.Timestamp);
			try
			{
				var state = new DeployerState(_persistentState);
				// The thread stays a background thread while it waits for deployer access, so
				// waiting does not keep the process alive. It becomes a foreground thread once
				// access is held, so deployment is not cut off when the process exits.
				_thread.IsBackground = true;
				// The address is read without the throwing wrapper. A connection lost before start
				// just ends the thread.
				var address = _connection.Address;
				if (address == null)
				{
					_log.WriteLine("Disconnected, exit deployer thread");
					return;
				}

				using (ResourceBooker.ClaimExclusiveDeployerAccess(state, address, _log))
				{
					_thread.IsBackground = false;
					switch (request.RequestId)
					{
						case DeploymentRequestIds.InitiateConnection:
							InitiateConnection(state);
							break;

						case DeploymentRequestIds.ManualDeployment:
							ManualDeployment(state);
							break;

						case DeploymentRequestIds.DeployFirmwarePackage:
							DeploySpecificFirmwarePackage(state, (string)request.Arguments[0]);
							break;

						case DeploymentRequestIds.Terminate:
							return;
					}
				}
			}
			catch (Exception ex)
			{
				if (_log != null)
				{
					_log.WriteLine("**Deployer thread, failure: {0}", ex.ToString());
				}
			}
			finally
			{
				if (_log != null)
				{
					_log.WriteLine("<-Deployer thread id=0x{0:x}, {1}", Thread.CurrentThread.ManagedThreadId, Log.Timestamp);
				}
			}
		}

		/// <summary>
		/// Start a new deployer thread for the request. Throws if the deployer is still busy.
		/// </summary>
		/// <param name="request"></param>
		private void StartDeployerRequest(DeployerRequest request)
		{
			lock (this)
			{
				// Waits up to 1 s for the previous request. A thread still running after that
				// rejects the new request with InstrumentDeployerIsBusy.
				if (_thread != null)
				{
					_thread.Join(1000);
					if (_thread.IsAlive)
					{
						throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.InstrumentDeployerIsBusy);
					}
				}

				_thread = new Thread(DeployerThreadProcedure);
				_thread.IsBackground = false;
				_thread.Name = "Instrument-Deployer";
				// Instrument is reset before each request, so readers see empty information until
				// InitiateConnection publishes the new result.
				Instrument = new DeployerInstrumentInformation();
				_thread.Start(request);
			}
		}

		/// <summary>
		/// Request to initiate the server connection in seperate thread 
		/// </summary>
		internal void StartInitiating()
		{
			StartDeployerRequest(new DeployerRequest(DeploymentRequestIds.InitiateConnection));
		}

		/// <summary>
		/// Request to initiate a manual deployment of firmware, this assumes deploy is allowed
		/// </summary>
		internal void StartManualDeployment()
		{
			this.StartDeployerRequest(new DeployerRequest(DeploymentRequestIds.ManualDeployment));
		}

		/// <summary>
		/// Request to initiate a manual deployment of a specific firmware package.
		/// </summary>
		/// <param name="fileName"></param>
		internal void StartDeployFirmwarePackage(string fileName)
		{
			this.StartDeployerRequest(new DeployerRequest(DeploymentRequestIds.DeployFirmwarePackage, fileName));
		}

		public void Dispose()
		{
			if (_thread != null && _thread.IsAlive)
			{
				// Waits up to 5 s for a running request. A thread still running keeps its
				// resources, so nothing is cleared.
				if (!_thread.Join(5000))
				{
					return;
				}
				_thread = null;
			}
			if (_connection != null)
			{
				_connection = null;
			}
			if (_stopwatch != null)
			{
				_stopwatch.Stop();
				_stopwatch = null;
			}
			if (Instrument != null)
			{
				Instrument = null;
			}


			if (_log != null)
			{
				_log = null;
			}
		}

		#region InnerClass

		private enum DeploymentRequestIds
		{
			InitiateConnection = 1,
			ManualDeployment = 2,
			DeployFirmwarePackage = 3,
			Terminate = 911,
		}

		/// <summary>
		/// Holds the request id and, for DeployFirmwarePackage, the package file name as
		/// Arguments[0]. The thread procedure reads only RequestId and Arguments.
		/// </summary>
		private class DeployerRequest
		{
			public DeploymentRequestIds RequestId { get; private set; }
			public DeployerState State { get; private set; }
			public object [] Arguments { get; private set; }

			public DeployerRequest(DeploymentRequestIds id)
			{
				RequestId = id;
			}
			public DeployerRequest(DeploymentRequestIds id, DeployerState state)
			{
				RequestId = id;
				State = state;
			}
			public DeployerRequest(DeploymentRequestIds id, params object[] arguments)
			{
				RequestId = id;
				Arguments = arguments;
			}
			public DeployerRequest(DeploymentRequestIds id, DeployerState state, params object[] arguments)
			{
				RequestId = id;
				State = state;
				Arguments = arguments;
			}
		}

		#endregion InnerClass

		/// <summary>
		/// Flags used to determine if a firmwarepackage is used.
		/// </summary>
		[Flags]
		private enum PackageAcceptFlags
		{
			None = 0x0,
			/// <summary>
			/// AcceptedMask covers Product, InstrumentType and FirmwareType only.
			/// </summary>
			AcceptedMask = 0x7,
			Product = 0x1,
			InstrumentType = 0x2,
			FirmwareType = 0x4,
			Target = 0x8,
		}
	}
}
