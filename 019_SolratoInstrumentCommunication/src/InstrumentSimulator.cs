/*
 * Installs a simulator from a firmware package into a per-name root directory, runs it, and tracks
 * when it comes online. Packages are chosen by LoadSimulatorPackage or
 * TryFindSimulatorFirmwarePackage and unpacked by InstallSimulator into Bin, SafeBin, Data, Temp
 * and Log folders. RunSimulator starts them through an InstrumentLink to the simulator port and a
 * SimulatorBootstrap for the process. Link state changes and the bootstrap's exit both set one
 * ManualResetEventSlim that WaitUntilOnline waits on. The constructor reads defaults from
 * settings, and the safeboot flags live in a parameter object handed to each new bootstrap.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Threading;
using Solrato.InstrumentCommunication.Deployment;
using Solrato.InstrumentCommunication.EventArgs;
using Solrato.InstrumentCommunication.Simulator;

namespace Solrato.InstrumentCommunication
{
	public class InstrumentSimulator : IDisposable
	{
		/// <summary>
		/// Null until RunSimulator runs, and null again after StopSimulator or Dispose; most
		/// members check it before use.
		/// </summary>
		private SimulatorBootstrap _bootstrap;

		/// <summary>
		/// A separate link used only to watch the simulator's connection state and to send the
		/// reset on stop; RunSimulator replaces it each time.
		/// </summary>
		private InstrumentLink _stateLink;

		public string Name {
			get;
			set;
		}

		public string Folder {
			get;
			set;
		}

		public bool CleanInstallation {
			get;
			set;
		}

		public string ProductName {
			get;
			set;
		}

		public int NetworkPort {
			get;
			set;
		}

		public string SimulatorRootDrive {
			get;
			private set;
		}

		/// <summary>
		/// Null when no bootstrap exists, so before start and after stop it reads as no pending
		/// error.
		/// </summary>
		public Exception PendingException {
			get {
				return _bootstrap?.PendingException;
			}
		}

		/// <summary>
		/// Stored in the shared parameter object rather than in the bootstrap, so a value set
		/// before StartSimulator reaches the bootstrap created then.
		/// </summary>
		public bool EnableAutomaticSafeboot {
			get {
				return _sharedParameters.EnableAutomaticSafeboot;
			}
			set {
				_sharedParameters.EnableAutomaticSafeboot = value;
			}
		}

		public bool ForceSafeBoot {
			get {
				return _sharedParameters.ForceSafeBoot;
			}
			set {
				_sharedParameters.ForceSafeBoot = value;
			}
		}

		/// <summary>
		/// Kept locally so it applies to the next bootstrap, and forwarded at once to a bootstrap
		/// that already exists.
		/// </summary>
		public bool Visible {
			get {
				return _visible;
			}
			set {
				_visible = value;
				if (_bootstrap != null) {
					_bootstrap.Visible = value;
				}
			}
		}

		public bool IsSimulatorRunning {
			get {
				return _bootstrap != null && _bootstrap.IsSimulatorRunning;
			}
		}

		/// <summary>
		/// Reports NotConnected when there is no link, e.g. before start or after stop.
		/// </summary>
		public ConnectionState ConnectionState {
			get {
				return _stateLink?.ConnectionState ?? ConnectionState.NotConnected;
			}
		}

		public event EventHandler Exited;

		private readonly SimulatorParameters _sharedParameters = new SimulatorParameters();

		/// <summary>
		/// Set by link state changes and by the bootstrap exiting; WaitUntilOnline resets it and
		/// then waits for the next signal.
		/// </summary>
		private readonly ManualResetEventSlim _stateChange = new ManualResetEventSlim();

		private bool _visible = true;

		/// <summary>
		/// Name falls back from the simulator setting to the deployment product name and then to an
		/// empty string, so it is not null after construction. ProductName gets the same
		/// empty-string fallback, and the other values are copied straight from settings.
		/// </summary>
		public InstrumentSimulator()
		{
			Name = Settings.Default.Simulator.Name;
			if (string.IsNullOrWhiteSpace(Name)) {
				Name = Settings.Default.Deployment.ProductName;
			}
			if (string.IsNullOrWhiteSpace(Name)) {
				Name = "";
			}
			ProductName = Settings.Default.Deployment.ProductName;
			if (string.IsNullOrWhiteSpace(ProductName)) {
				ProductName = "";
			}

			// Assigned through the setter, but _bootstrap is still null here, so only the field
			// changes.
			Visible = Settings.Default.Simulator.Visible;
			CleanInstallation = Settings.Default.Simulator.Clean;
			NetworkPort = Settings.Default.Simulator.Port;
			Folder = Settings.Default.Simulator.Folder;
		}

		private void _stateLink_ConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
		{
			_stateChange.Set();
		}

		/// <summary>
		/// Checks in order that the header marks a simulator package and then that the product name
		/// is supported; the first check that fails sets rejectReason.
		/// </summary>
		private bool IsPackageOK(FirmwarePackage package, string productName, out InstrumentCommunicationExitCodes rejectReason)
		{
			if (!package.Header.IsSimulator) {
				rejectReason = InstrumentCommunicationExitCodes.NotASimulatorPackage;
				return false;
			}

			if (!package.IsProductNameSupported(productName)) {
				rejectReason = InstrumentCommunicationExitCodes.SimulatorDoesNotSupportProduct;
				return false;
			}

			rejectReason = InstrumentCommunicationExitCodes.None;
			return true;
		}

		/// <summary>
		/// Accepts a wildcard spec, a directory (searched for *.fwp) or a single file, and returns
		/// an open package the caller must close. In both search modes the suitable package with
		/// the highest ProductVersion wins: 1.10 beats 1.2 because Version compares numerically. An
		/// unparsable version counts as 0.0, and on equal versions the first file found is kept
		/// because the test is strictly greater.
		/// </summary>
		[SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Disposal handled in caller")]
		private FirmwarePackage LoadSimulatorPackage(string simulatorFirmwareFileOrPath, string productName)
		{
			FirmwarePackage package = null;
			FirmwarePackage newPackage = null;

			try {
				char[] simulatorSpecifierPatternSymbols = "*?".ToCharArray();

				// A '*' or '?' anywhere makes the last path segment a file pattern and the rest
				// its directory.
				if (simulatorFirmwareFileOrPath.IndexOfAny(simulatorSpecifierPatternSymbols) != -1) {
					var path = Path.GetDirectoryName(simulatorFirmwareFileOrPath);
					var filePattern = Path.GetFileName(simulatorFirmwareFileOrPath);
					// By first searching all the firmware packages in the directory, we can limit the number of buffered files, saving memory.
					InstrumentCommunicationExitCodes rejectReason;
					Version bestPackageVersion = new Version(0, 0);
					foreach (string fileName in Directory.GetFiles(path, filePattern, SearchOption.TopDirectoryOnly)) {
						newPackage = FirmwarePackage.Open(fileName, FileAccess.Read);
						if (IsPackageOK(newPackage, productName, out rejectReason)) {
							Version packageVersion;
							if (!Version.TryParse(newPackage.Header.ProductVersion, out packageVersion)) {
								packageVersion = new Version(0, 0);
							}
							if (package == null || packageVersion > bestPackageVersion) {
								package?.Close();
								package = newPackage;
								bestPackageVersion = packageVersion;
								// Clearing newPackage keeps the finally block from closing the
								// package that is being kept. The package it replaces is closed
								// above.
								newPackage = null;
							}
						}
						// Closes packages that were rejected or beaten by a better one; newPackage
						// is already null here if it was just kept.
						newPackage?.Close();
						newPackage = null;
					}

					if (package == null) {
						throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.NoMatchingSimulatorPackage);
					}

					return package;
				}

				if (Directory.Exists(simulatorFirmwareFileOrPath)) {
					var path = simulatorFirmwareFileOrPath;
					// There may be multiple simulator packages in the given directory, so
					// we need to select one of them, preferrably matching our needs.
					string filePattern = "*.fwp";

					InstrumentCommunicationExitCodes rejectReason;
					Version bestPackageVersion = new Version(0, 0);
					// By first searching all the firmare packages in the directory, we can limit the number of buffered files.
					foreach (string fileName in Directory.GetFiles(path, filePattern, SearchOption.TopDirectoryOnly)) {
						newPackage = FirmwarePackage.Open(fileName, FileAccess.Read);
						if (IsPackageOK(newPackage, productName, out rejectReason)) {
							Version packageVersion;
							if (!Version.TryParse(newPackage.Header.ProductVersion, out packageVersion)) {
								packageVersion = new Version(0, 0);
							}
							if (package == null || packageVersion > bestPackageVersion) {
								package?.Close();
								package = newPackage;
								bestPackageVersion = packageVersion;
								newPackage = null;
							}
						}
						newPackage?.Close();
						newPackage = null;
					}

					if (package == null) {
						throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.NoMatchingSimulatorPackage);
					}

					return package;
				}

				package = FirmwarePackage.Open(simulatorFirmwareFileOrPath, FileAccess.Read);

				if (!IsPackageOK(package, productName, out InstrumentCommunicationExitCodes reason)) {
					throw new InstrumentCommunicationException(reason);
				}


				return package;
			}
			catch (Exception) {
				package?.Close();
				package = null;
				throw;
			}
			finally {
				// If an exception is thrown between opening a candidate and deciding on it, this
				// keeps the candidate from being left open; the catch above closes the kept
				// package before rethrowing.
				newPackage?.Close();
			}
		}

		/// <summary>
		/// A configured Folder takes priority and is used without appending the name; otherwise the
		/// root is LocalApplicationData\Solrato\Simulator\&lt;name&gt;, and a blank name becomes
		/// "Generic".
		/// </summary>
		public string GetSimulatorRootDirectory(string name)
		{
			if (string.IsNullOrWhiteSpace(name)) {
				name = "Generic";
			}

			string localAppDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Solrato\Simulator");
			// A configured Folder wins and name is ignored. Leading and trailing spaces, tabs and
			// slashes are stripped before environment variables expand, e.g. " %TEMP%\Sim\ "
			// becomes the expanded form of "%TEMP%\Sim".
			if (!string.IsNullOrWhiteSpace(Folder)) {
				// Use the specified folder directly
				string simulatorRootPath = Folder.Trim(" \\/\t".ToCharArray());
				simulatorRootPath = Environment.ExpandEnvironmentVariables(simulatorRootPath);
				if (!Directory.Exists(simulatorRootPath)) {
					Directory.CreateDirectory(simulatorRootPath);
				}
				return simulatorRootPath;
			}

			// Both levels are created if missing, so the returned directory exists.
			if (!Directory.Exists(localAppDataPath)) {
				Directory.CreateDirectory(localAppDataPath);
			}

			string simulatorPath = Path.Combine(localAppDataPath, name);
			if (!Directory.Exists(simulatorPath)) {
				Directory.CreateDirectory(simulatorPath);
			}

			return simulatorPath;
		}

		/// <summary>
		/// Copies each sub-file into the directory in 10 KB chunks, replacing any file of the same
		/// name. disposeFiles is false when the same array will be installed again, as for SafeBin
		/// before Bin.
		/// </summary>
		private void InstallFilesToDirectory(string directory, PackageSubFile[] files, bool disposeFiles)
		{
			if (!Directory.Exists(directory)) {
				Directory.CreateDirectory(directory);
			}

			foreach (PackageSubFile file in files) {
				string outPath = GetDeployPath(directory, file.FileNameToDeploy);

				if (File.Exists(outPath)) {
					File.Delete(outPath);
				}

				using (BinaryReader reader = new BinaryReader(file.GetStream())) {
					using (FileStream fileStream = File.Create(outPath)) {
						using (BinaryWriter writer = new BinaryWriter(fileStream)) {
							byte[] data = new byte[10 * 1024];
							int read;

							do {
								read = reader.Read(data, 0, data.Length);
								// The last pass writes zero bytes, which changes nothing; the loop
								// ends once Read returns 0.
								writer.Write(data, 0, read);
							} while (read > 0);
						}
					}
				}

				if (disposeFiles) {
					file.Dispose();
				}
			}
		}

		/// <summary>
		/// Resolves fileName against the directory and rejects any result outside it: "..\x.dll"
		/// under C:\Sim\Bin resolves to C:\Sim\x.dll and throws IOException. The separator appended
		/// first keeps a sibling such as C:\Sim\BinOld from passing the prefix test.
		/// </summary>
		private static string GetDeployPath(string directory, string fileName)
		{
			string baseFullPath = Path.GetFullPath(directory);
			if (!baseFullPath.EndsWith(Path.DirectorySeparatorChar.ToString())) {
				baseFullPath += Path.DirectorySeparatorChar;
			}

			string outPath = Path.GetFullPath(Path.Combine(baseFullPath, fileName));
			if (!outPath.StartsWith(baseFullPath, StringComparison.OrdinalIgnoreCase)) {
				throw new IOException("Package file '" + fileName + "' would be deployed outside of '" + directory + "'.");
			}

			return outPath;
		}

		/// <summary>
		/// Valid only if the directory exists and directly holds Foundation.dll, Instrument.exe and
		/// CMaster.dll, matched without regard to case; other files do not matter.
		/// </summary>
		private bool IsValidSimulatorBinaryDirectory(string directory)
		{
			if (!Directory.Exists(directory)) {
				return false;
			}

			string[] requiredFileNames = new[] {
				"Foundation.dll",
				"Instrument.exe",
				"CMaster.dll",
			};

			string[] filePaths = Directory.GetFiles(directory, "*.*");
			List<string> fileNames = new List<string>();

			foreach (string filePath in filePaths) {
				string fileName = Path.GetFileName(filePath);
				fileNames.Add(fileName);
			}

			foreach (string requiredFileName in requiredFileNames) {
				if (!fileNames.Contains(requiredFileName, StringComparer.InvariantCultureIgnoreCase)) {
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Unlike LoadSimulatorPackage, this checks only that a package is a simulator, not its
		/// product, and returns a file name rather than an open package. A trailing slash is
		/// dropped and a directory becomes "dir\*.fwp", so a directory and a wildcard spec reach
		/// the same search. Packages that fail to open are skipped, and the method returns false
		/// with an empty name when nothing qualifies.
		/// </summary>
		public static bool TryFindSimulatorFirmwarePackage(string fileOrDirectoryOrWildcardSpec, out string firmwarePackageFileName)
		{
			firmwarePackageFileName = "";

			if (fileOrDirectoryOrWildcardSpec.EndsWith("\\") || fileOrDirectoryOrWildcardSpec.EndsWith("/")) {
				fileOrDirectoryOrWildcardSpec = fileOrDirectoryOrWildcardSpec.Substring(0, fileOrDirectoryOrWildcardSpec.Length - 1);
			}

			if (Directory.Exists(fileOrDirectoryOrWildcardSpec)) {
				fileOrDirectoryOrWildcardSpec = Path.Combine(fileOrDirectoryOrWildcardSpec, "*.fwp");
			}

			if (fileOrDirectoryOrWildcardSpec.IndexOfAny(new[] { '*', '?' }) != -1) {
				firmwarePackageFileName = "";
				string[] matchingPackages = Directory.GetFiles(Path.GetDirectoryName(fileOrDirectoryOrWildcardSpec), Path.GetFileName(fileOrDirectoryOrWildcardSpec));
				Version highestMatchingVersion = null;
				foreach (string packageFile in matchingPackages) {
					try {
						using (FirmwarePackage package = FirmwarePackage.Open(packageFile, FileAccess.Read)) {
							if (package.Header.IsSimulator) {
								Version packageVersion = package.Header.GetProductVersion();
								// The first simulator package found sets the baseline; later ones
								// replace it only with a strictly higher version.
								if (highestMatchingVersion == null) {
									firmwarePackageFileName = packageFile;
									highestMatchingVersion = packageVersion;
								} else if (packageVersion > highestMatchingVersion) {
									firmwarePackageFileName = packageFile;
									highestMatchingVersion = packageVersion;
								}
							}
						}
					} catch {
						// ignored
					}
				}

				if (string.IsNullOrWhiteSpace(firmwarePackageFileName)) {
					return false;
				}

				return true;
			} else {
				// For a single file, returns true only when the file exists, opens, and is a
				// simulator package.
				if (!File.Exists(fileOrDirectoryOrWildcardSpec)) {
					return false;
				}

				try {
					using (FirmwarePackage package = FirmwarePackage.Open(fileOrDirectoryOrWildcardSpec, FileAccess.Read)) {
						if (package.Header.IsSimulator) {
							firmwarePackageFileName = fileOrDirectoryOrWildcardSpec;
						}

						return package.Header.IsSimulator;
					}
				} catch {
					// ignored
				}

				return false;
			}
		}

		/// <summary>
		/// Installs into simulatorRootDirectory, or, when none is given, into the root for Name,
		/// first filling a blank Name and ProductName from the package header. Returns the root and
		/// also stores it in SimulatorRootDrive.
		/// </summary>
		[SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Disposal handled on another thread.")]
		public string InstallSimulator(FirmwarePackage package, string simulatorRootDirectory = null)
		{
			if (string.IsNullOrWhiteSpace(simulatorRootDirectory)) {
				if (string.IsNullOrWhiteSpace(Name)) {
					Name = package.Header.ProductName;
				}
				if (string.IsNullOrWhiteSpace(ProductName)) {
					ProductName = package.Header.ProductName;
				}

				simulatorRootDirectory = GetSimulatorRootDirectory(Name);
			}

			// The same sub-file array feeds SafeBin and then Bin, so only the Bin install disposes
			// the files.
			PackageSubFile[] simulatorPackageFiles = package.GetBinaryFiles();

			// Only copy the files the first time the simulator is installed. This leaves the
			// 'SafeBin' directory as a fall-back in case the simulator is going to crash.
			string simulatorSafeBinPath = Path.Combine(simulatorRootDirectory, "SafeBin");
			// SafeBin is rewritten only when a required file is missing, so a working SafeBin
			// survives later installs.
			if (!IsValidSimulatorBinaryDirectory(simulatorSafeBinPath)) {
				SimulatorUtilities.CleanDirectory(simulatorSafeBinPath);
				InstallFilesToDirectory(simulatorSafeBinPath, simulatorPackageFiles, false);
			}

			// Always copy the simulator files on each pass to ensure an updated
			// version is found. Delete all previous files in this directory so
			// we can be sure we are running the right simulator version in the
			// case when no firmware is provided.
			string simulatorBinPath = Path.Combine(simulatorRootDirectory, "Bin");
			SimulatorUtilities.CleanDirectory(simulatorBinPath);
			InstallFilesToDirectory(simulatorBinPath, simulatorPackageFiles, true);

			string simulatorDataPath = Path.Combine(simulatorRootDirectory, "Data");
			// Data is wiped only for clean installs; otherwise package data files overwrite
			// same-named files and leave the rest in place.
			if (CleanInstallation) {
				SimulatorUtilities.CleanDirectory(simulatorDataPath);
			}

			InstallFilesToDirectory(simulatorDataPath, package.GetDataFiles(null), true);

			string simulatorConfigPathInDataDir = Path.Combine(simulatorDataPath, "Config.ini");
			string simulatorConfigPath = Path.Combine(simulatorRootDirectory, "Config.ini");

			// The simulator 'Config.ini' file should not be in the Data directory in case we are
			// not cleaning the Data directory
			if (File.Exists(simulatorConfigPathInDataDir)) {
				// When the root already has Config.ini, it is replaced only for clean installs;
				// otherwise the fresh copy stays in Data and the existing root file is kept.
				if (File.Exists(simulatorConfigPath)) {
					if (CleanInstallation) {
						File.Delete(simulatorConfigPath);
						File.Move(simulatorConfigPathInDataDir, simulatorConfigPath);
					}
				} else {
					File.Move(simulatorConfigPathInDataDir, simulatorConfigPath);
				}
			}

			// Delete all previous files in the 'Temp' directory
			string simulatorTempPath = Path.Combine(simulatorRootDirectory, "Temp");
			// Temp is emptied on every install, unlike Data and Log.
			SimulatorUtilities.CleanDirectory(simulatorTempPath);

			string simulatorLogPath = Path.Combine(simulatorRootDirectory, "Log");
			// Be sure to only do this after simulator has exited!
			if (CleanInstallation) {
				SimulatorUtilities.CleanDirectory(simulatorLogPath);
			}

			SimulatorRootDrive = simulatorRootDirectory;
			return simulatorRootDirectory;
		}

		/// <summary>
		/// Resolves the spec through TryFindSimulatorFirmwarePackage, throws
		/// CannotFindASimulatorPackage when nothing matches, and closes the package after
		/// installing.
		/// </summary>
		public string InstallSimulator(string firmwarePackageName, string simulatorRootDirectory = null)
		{
			string firmwareFileName;

			if (!TryFindSimulatorFirmwarePackage(firmwarePackageName, out firmwareFileName)) {
				throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.CannotFindASimulatorPackage);
			}

			using (FirmwarePackage package = FirmwarePackage.Open(firmwareFileName, FileAccess.Read)) {
				return InstallSimulator(package, simulatorRootDirectory);
			}
		}

		/// <summary>
		/// Chooses the package from the configured SimulatorFirmwarePath, first expanded through
		/// variables whose InstrumentType is ProductName, or "Generic" when ProductName is blank.
		/// It then installs into the default root.
		/// </summary>
		public string InstallSimulator()
		{
			Variables variablesWithDefaultValues = new Variables(true);

			if (string.IsNullOrWhiteSpace(ProductName)) {
				ProductName = "";
				variablesWithDefaultValues.Set("InstrumentType", "Generic");
			} else {
				variablesWithDefaultValues.Set("InstrumentType", ProductName);
			}

			string firmwarePathVariable = Settings.Default.Deployment.SimulatorFirmwarePath;

			firmwarePathVariable = variablesWithDefaultValues.ExpandVariablesForFileName(firmwarePathVariable);

			using (FirmwarePackage package = LoadSimulatorPackage(firmwarePathVariable, ProductName)) {
				return InstallSimulator(package);
			}

		}

		/// <summary>
		/// Order matters here. The previous bootstrap and link are torn down and the event reset
		/// before a new link subscribes and connects, so the new link's state changes are not mixed
		/// with old signals. The bootstrap is created last, with the shared parameters and the exit
		/// handler.
		/// </summary>
		private void RunSimulator(string rootPath)
		{
			_bootstrap?.Close();
			_stateChange.Reset();
			DisposeOldStateLink();

			_stateLink = new InstrumentLink(null, false);
			_stateLink.ConnectionStateChanged += _stateLink_ConnectionStateChanged;
			_stateLink.Connect(InstrumentAddress.SimulatorOnPort(NetworkPort));

			_bootstrap = new SimulatorBootstrap(rootPath, Visible, NetworkPort, _sharedParameters, _bootstrap_Exited);
		}

		/// <summary>
		/// Setting the event wakes WaitUntilOnline, whose next pass sees the simulator no longer
		/// running and throws.
		/// </summary>
		private void _bootstrap_Exited(object sender, System.EventArgs e)
		{
			_stateChange.Set();
			this.Exited?.Invoke(this, e);
		}

		/// <summary>
		/// Without a clean install, an existing valid Bin under the root for Name is run as it is;
		/// otherwise the simulator is first installed from the configured firmware path.
		/// </summary>
		public void StartSimulator()
		{
			if (!CleanInstallation) {
				string simulatorRootPath = GetSimulatorRootDirectory(Name);
				if (IsValidSimulatorBinaryDirectory(Path.Combine(simulatorRootPath, "Bin"))) {
					RunSimulator(simulatorRootPath);
					return;
				}
			}

			string simulatorPath = this.InstallSimulator();
			RunSimulator(simulatorPath);
		}

		/// <summary>
		/// The package must be a simulator package. A nonblank simulatorName replaces Name, and a
		/// blank Name or ProductName takes the header's product name before installing.
		/// </summary>
		public void StartSimulator(string firmwarePackageFileName, string simulatorName = "")
		{
			string simulatorPath;

			using (FirmwarePackage package = FirmwarePackage.Open(firmwarePackageFileName, FileAccess.Read)) {
				if (!package.Header.IsSimulator) {
					throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.NotASimulatorPackage);
				}

				if (!string.IsNullOrWhiteSpace(simulatorName)) {
					Name = simulatorName;
				}

				if (string.IsNullOrWhiteSpace(Name)) {
					Name = package.Header.ProductName;
				}

				if (string.IsNullOrWhiteSpace(ProductName)) {
					ProductName = package.Header.ProductName;
				}

				simulatorPath = InstallSimulator(package);
			}

			RunSimulator(simulatorPath);
		}

		/// <summary>
		/// Runs an existing installation without installing anything; the given root must hold a
		/// valid Bin folder.
		/// </summary>
		public void StartSimulatorFromDirectory(string simulatorRootDirectory)
		{
			string binDirectory = Path.Combine(simulatorRootDirectory, "Bin");

			if (!IsValidSimulatorBinaryDirectory(binDirectory)) {
				throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.SimulatorNotFoundInDirectory);
			}

			SimulatorRootDrive = simulatorRootDirectory;
			RunSimulator(simulatorRootDirectory);
		}

		/// <summary>
		/// Each pass sleeps 100 ms and then reads the link state. Online returns true, while
		/// Failure returns true only with treatFailureStateAsOnline and otherwise throws. A stopped
		/// simulator or a pending bootstrap error throws. Returns false when no state change or
		/// exit arrives within the remaining time.
		/// </summary>
		public bool WaitUntilOnline(int timeoutInMilliseconds, bool treatFailureStateAsOnline = false)
		{
			Stopwatch stopwatch = new Stopwatch();
			stopwatch.Start();

			if (_bootstrap == null) {
				throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.InstrumentSimulatorBootstrapIsNull);
			}

			while (true) {
				_bootstrap.CheckForPendingException();
				if (!_bootstrap.IsSimulatorRunning) {
					throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.InstrumentSimulatorIsNotRunning);
				}

				_stateChange.Reset();
				Thread.Sleep(100);
				if (_stateLink.ConnectionState == ConnectionState.Online) {
					return true;
				}

				if (_stateLink.ConnectionState == ConnectionState.Failure) {
					if (treatFailureStateAsOnline) {
						return true;
					} else {
						throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.SimulatorConnectionStateFailure);
					}
				}

				if (!_stateChange.Wait(timeoutInMilliseconds)) {
					return false;
				}

				// The budget shrinks by the time each pass took, including the 100 ms sleep: 5000
				// ms with 1200 ms spent leaves 3800 for the next wait. Timeout.Infinite is never
				// reduced.
				if (timeoutInMilliseconds != Timeout.Infinite) {
					stopwatch.Stop();
					if (stopwatch.ElapsedMilliseconds > timeoutInMilliseconds) {
						return false;
					}
					timeoutInMilliseconds -= (int)stopwatch.ElapsedMilliseconds;
					stopwatch.Restart();
				}
			}
		}

		public void StopSimulator()
		{
			if (_bootstrap == null) {
				throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.CannotStopSimulatorThatIsNotStarted);
			}

			// Covers Online and any state ordered after it in ConnectionState. The reset is sent
			// only then, followed by a blocking 2 second pause before the process is closed.
			if (_stateLink != null && _stateLink.ConnectionState >= ConnectionState.Online) {
				// Invoke reset command in the simulator; as a minimum reset the simulator modules
				_stateLink.StartCommand("reset -mx");

				// Wait 2 seconds to ensure simulator reset is complete (at least from a simulatorhost point of view)
				// Should be blocked for this time.
				Thread.Sleep(2000);
			}

			DisposeOldStateLink();
			_bootstrap.Close();
			_bootstrap = null;
		}

		public void ExitAllRunningSimulators()
		{
			SimulatorUtilities.ExitAllRunningSimulators();
		}

		/// <summary>
		/// Unsubscribes before disposing, so a late state change from the old link cannot set the
		/// event.
		/// </summary>
		private void DisposeOldStateLink()
		{
			lock (this) {
				if (_stateLink == null) {
					return;
				}

				_stateLink.ConnectionStateChanged -= _stateLink_ConnectionStateChanged;
				_stateLink.Dispose();
				_stateLink = null;
			}
		}

		/// <summary>
		/// Closes the bootstrap first, then disposes the event and the state link.
		/// </summary>
		public void Dispose()
		{
			if (_bootstrap != null) {
				_bootstrap.Close();
				_bootstrap = null;
			}

			_stateChange.Dispose();
			DisposeOldStateLink();
		}
	}
}
