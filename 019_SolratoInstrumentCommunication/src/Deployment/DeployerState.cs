namespace Solrato.InstrumentCommunication.Deployment
{
  using System;
  using System.Collections.Generic;

  /// <summary>
  ///   State object that holds the current deployment state of the always alive Deployer.
  /// </summary>
  internal class DeployerState : IDisposable
  {
    private ExitCode _failureExitCode;
    private FirmwarePackage _firmwarePackage;
    private bool _isRebootNeeded;
    private Version _firmwarePackageVersion = new Version();

    /// <summary>
    ///   Deployment settings that are only valid for one deployment.
    /// </summary>
    public DeploymentSettings Settings { get; set; }

    /// <summary>
    ///   Instrument information that is permanently cached in this Deployer instance.
    /// </summary>
    public DeployerInstrumentInformation Instrument { get; set; }

    /// <summary>
    ///   True if the exclusive system access was granted by the system.
    /// </summary>
    public bool IsExcusiveSystemAccessGranted { get; set; }

    /// <summary>
    ///   FailureExitCode is only allowed to be set one, setting set more than once results in a log statement with severity error.
    ///   When the failure exit code is reset then also the corresponding startup exit codes list of instrument is reset.
    /// </summary>
    public ExitCode FailureExitCode
    {
      get
      {
        return _failureExitCode;
      }

      set
      {
        // The lock makes the check and the set one step, so two threads cannot both store a first
        // error.
        lock (this)
        {
          // Once an error is stored it is never replaced; a value that is not an error may still
          // be overwritten.
          if (!_failureExitCode.IsError)
          {
            _failureExitCode = value;
          }
          // Every value, whether stored above or not, is added to StartupExitCodes once;
          // duplicates are skipped.
          if (!Instrument.StartupExitCodes.Contains(value))
          {
            Instrument.StartupExitCodes.Add(value);
          }
        }
      }
    }

    internal void PropagateStartupExitCodeToFailureExitCode()
    {
      lock (this)
      {
        // An error already stored wins over any startup exit code.
        if (_failureExitCode.IsError)
        {
          // Do not change already reported error
          return;
        }

        if (Instrument.StartupExitCodes.Count == 0)
        {
          // Deploy is still running, no StartupExitCode reported yet, nothing to set
          return;
        }

        // We are setting the StartupExitCode to failure, but we still keep it in the StartupExitCodes list.
        ExitCode startupExitCode = Instrument.StartupExitCodes[0];
        // A clone is stored so that the list entry and the failure code never share one instance.
        _failureExitCode = startupExitCode.Clone();
      }
    }

    /// <summary>
    ///   Format: n.m
    ///   Deployment deploys only a package with the same prefix, e.g. for 4.1 this can be 4.1, 4.1.123, 4.1.456, etc.
    /// </summary>
    public Version StrictProductVersion { get; set; }

    /// <summary>
    ///   Firmware package containing firmware bit file for the deployment, maybe zero but if set then it is initialized with a valid instance.
    /// </summary>
    public FirmwarePackage FirmwarePackage
    {
      get
      {
        return _firmwarePackage;
      }
      set
      {
        _firmwarePackage = value;
        if (_firmwarePackage == null)
        {
          _firmwarePackageVersion = new Version();
          return;
        }

        // When the header version cannot be parsed, the field falls back to an empty version, so
        // the getter never returns null.
        if (!Version.TryParse(_firmwarePackage.Header.ProductVersion, out _firmwarePackageVersion))
        {
          _firmwarePackageVersion = new Version();
        }
      }
    }

    /// <summary>
    ///   Version information from the 'FirmwarePackage.version' file in the firmware package. Can be empty but never null.
    /// </summary>
    public Version FirmwarePackageVersion
    {
      get
      {
        return _firmwarePackageVersion;
      }
    }

    /// <summary>
    ///   Firmware package containing firmware bit file for the deployment, maybe zero but if set then it is initialized with a valid instance.
    /// </summary>
    public FpgaBitFile FirmwarePackageFpgaBitFile { get; internal set; }

    /// <summary>
    ///   This map holds the files, file checksums and file sizes of all data files to be deployed.
    ///   This map is set in the GetDataFiles method.
    /// </summary>
    public FileChecksumMap DataFileChecksums { get; set; }

    /// <summary>
    ///   This map holds the files, file checksums and file sizesof all binary files to be deployed.
    ///   This map is set in the GetBinaryFiles method.
    /// </summary>
    public FileChecksumMap BinaryFileChecksums { get; set; }

    /// <summary>
    ///   A list of data files, which are not within any package, needing a file checksum and the information about their size.
    ///   This map must not be confused with SensorGramRawData.csv files, which must not contain any header and line numbers once deployed.
    /// </summary>
    public List<DeployFile> StandaloneDataFiles { get; set; }

    /// <summary>
    ///   Gets a reference to the persistent state class.
    /// </summary>
    /// <value>
    ///   The persistent state.
    /// </value>
    public DeployerPersistentState PersistentState { get; private set; }

#pragma warning disable SA1401 // Fields must be private
    public Variables EnvironmentVariables = new Variables();
#pragma warning restore SA1401 // Fields must be private

    /// <summary>
    ///   Gets or sets a value indicating whether a reboot of the instrument is needed to proceed deployment or
    ///   to complete the execution of the deployment code.
    /// </summary>
    public bool RebootNeeded
    {
      get
      {
        // A hard reboot always counts as a reboot.
        return _isRebootNeeded || HardRebootNeeded;
      }

      set
      {
        // Setting this to false also clears HardRebootNeeded; setting it to true leaves
        // HardRebootNeeded unchanged.
        _isRebootNeeded = value;
        if (!value)
        {
          HardRebootNeeded = false;
        }
      }
    }

    /// <summary>
    ///   Gets or sets a value indicating whether a hard reboot is needed.
    /// </summary>
    /// <value>
    ///   <c>true</c> if a hard reboot is needed; otherwise, <c>false</c>.
    /// </value>
    public bool HardRebootNeeded { get; set; }

    /// <summary>
    ///   Is set to true if, during deployment, the readiness flag was reported to the calling client.
    /// </summary>
    public bool IsReadyReportedToClient { get; set; }

    public DeployerState(DeployerPersistentState persistentState)
    {
      // The shared default settings are cloned so changes made for one deployment stay out of the
      // defaults.
      Settings = global::Solrato.InstrumentCommunication.Settings.Default.Deployment.Clone(); // Clone: So changes are only valid for one deployment.
      Instrument = new DeployerInstrumentInformation();
      IsExcusiveSystemAccessGranted = false;
      RebootNeeded = false;
      HardRebootNeeded = false;
      StrictProductVersion = new Version();
      IsReadyReportedToClient = false;
      // The persistent state is passed in and shared, so it outlives this object and is not reset
      // here.
      PersistentState = persistentState;
    }

    public void Dispose()
    {
      // Setting the property to null also resets FirmwarePackageVersion to 0.0, and a second
      // Dispose call does nothing.
      if (FirmwarePackage != null)
      {
        FirmwarePackage.Close();
        FirmwarePackage = null;
      }
    }
  }
}
