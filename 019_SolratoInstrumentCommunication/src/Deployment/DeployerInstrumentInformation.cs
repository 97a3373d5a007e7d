namespace Solrato.InstrumentCommunication.Deployment
{
  using System;
  using System.Collections.Generic;
  using System.Text;

  /// <summary>
  ///   Class containing instrument information for an IDeployer instance.
  /// </summary>
  public class DeployerInstrumentInformation
  {
    private Version _productVersion = null; // compare to Null directly, > and < overloads in version don't allow to use ?? as a shortcut
    private Version _fpgaVersion = null; // compare to Null directly, > and < overloads in version don't allow to use ?? as a shortcut
    private string[] _deployModules = null;

    /// <summary>
    ///   The instrument type (e.g. SOLRATOX100 or SOLRATOX100PLUS)
    /// </summary>
    public string InstrumentType { get; internal set; }

    /// <summary>
    ///   Gets the instrument ID as a integer based on it's serial number.
    /// </summary>
    /// <value>The instrument ID.</value>
    public uint InstrumentId { get; internal set; }

    /// <summary>
    ///   The firmware type (e.g. "release", "debug" or "linker")
    /// </summary>
    public string FirmwareType { get; internal set; }

    /// <summary>
    ///   Gets or sets a cached version of the product version in the InstrumentFirmwareVersion tag of the system registry.
    /// </summary>
    /// <value>The product version.</value>
    public Version ProductVersion
    {
      get
      {
        // Null means the value was never received or could not be decoded; reading it then throws
        // instead of handing back a default that would compare as a real version.
        if (_productVersion == null)
        {
          throw new DeploymentException("Instrument ProductVersion has not been initialized/could not be decoded", InstrumentCommunicationExitCodes.ProductVersionNotInitialized);
        }
        return _productVersion;
      }

      internal set
      {
        _productVersion = value;
      }
    }

    /// <summary>
    ///   Gets the FPGA version.
    /// </summary>
    /// <value>The FPGA version.</value>
    public Version FpgaVersion
    {
      get
      {
        if (_fpgaVersion == null)
        {
          // A simulator reports no FPGA version, so 1.0 is returned without being stored;
          // IsFpgaVersionAvailable stays false.
          if (IsSimulator)
          {
            return new Version(1, 0);
          }
          throw new DeploymentException("Instrument FPGAVersion has not been initialized/could not be decoded", InstrumentCommunicationExitCodes.FPGAVersionNotInitialized);
        }
        return _fpgaVersion;
      }

      internal set
      {
        _fpgaVersion = value;
      }
    }

    /// <summary>
    ///   Returns a cached list of the different SensorApp Modules
    /// </summary>
    /// <value>The deploy modules.</value>
    /// <exception cref="DeploymentException">DeployModules has not been initialized.</exception>
    public string[] DeployModules
    {
      get
      {
        if (_deployModules == null)
        {
          throw new DeploymentException("Instrument DeployModules has not been initialized/could not be decoded", InstrumentCommunicationExitCodes.DeployModulesNotInitialized);
        }
        return _deployModules;
      }

      internal set
      {
        _deployModules = value;
      }
    }

    /// <summary>
    ///   Gets the list of exit codes that occurred during startup.
    /// </summary>
    public SynchronizedCollection<ExitCode> StartupExitCodes { get; internal set; }

    /// <summary>
    ///   Flag reports the instrument state.
    ///   <c>true</c> if running in safe boot.
    ///   <para>Safe boot: only a minimal software is running that can be used to restore the instrument.</para>
    ///   <para>Value will always be <c>false</c> for systems with InstrumentType set to <c>"PC"</c>.</para>
    ///   <para>Value will always be <c>false</c> for simulated instruments.</para>
    /// </summary>
    public bool IsSafeBoot { get; internal set; }

    /// <summary>
    ///   Flag reports the simulation state of the instrument.
    ///   <c>true</c> if the instrument type is simulated.
    ///   <para>Value will always be <c>false</c> for systems with InstrumentType set to <c>"PC"</c>.</para>
    /// </summary>
    public bool IsSimulator { get; internal set; }

    /// <summary>
    ///   Flag reports the PC state of the instrument.
    ///   <c>true</c> if the instrument type is "PC".
    /// </summary>
    public bool IsPc { get; internal set; }

    /// <summary>
    ///   <c>true</c> if the IDeployer adapter die to a RemoteDeployer supports deployment.
    /// </summary>
    public bool IsDeploymentSupported { get; internal set; }

    /// <summary>
    ///   <c>true</c> if the ProductVersion field has already been queried from the remote system at least once.
    /// </summary>
    public bool IsProductVersionAvailable
    {
      get
      {
        return _productVersion != null;
      }
    }

    /// <summary>
    ///   <c>true</c> if the FpgaVersion field has already been queried from the remote system at least once.
    /// </summary>
    public bool IsFpgaVersionAvailable
    {
      get
      {
        return _fpgaVersion != null;
      }
    }

    /// <summary>
    ///   <c>true</c> if the DeployModules field has already been queried from the remote system at least once.
    /// </summary>
    public bool IsDeployModulesAvailable
    {
      get
      {
        return _deployModules != null;
      }
    }

    /// <summary>
    ///   Get whether new firmware can be deployed to the instrument or not.
    ///   <c>true</c> if new firmware can be deployed to the instrument.
    /// </summary>
    public bool IsDeployEnabled { get; internal set; }

    /// <summary>
    ///   Gets set <c>true</c> if the Deployer is currently busy in an async on-going deployment.
    /// </summary>
    public bool IsDeployBusy { get; internal set; }

    /// <summary>
    ///   Gets set <c>true</c> if the development mode is enabled for deployment.
    /// </summary>
    public bool IsDevelopmentMode { get; internal set; }

    /// <summary>
    ///   Checks if the minimum needed values are initialized to evaluate the update state
    ///   Not checking for SerialNumber, because noise value.
    /// </summary>
    /// <returns>
    ///   <c>true</c> if instance is valid; otherwise, <c>false</c>.
    /// </returns>
    public bool IsValid()
    {
      // FpgaVersion and DeployModules are left out, so an instance can be valid while reading
      // those two still throws.
      return _productVersion != null &&
#pragma warning disable 612,618
             FirmwareType != null &&
#pragma warning restore 612,618
             InstrumentType != null;
    }

    /// <summary>
    /// Deploy is enabled by default; every version field starts null, so its getter throws until
    /// something internal sets it.
    /// </summary>
    internal DeployerInstrumentInformation()
    {
      _productVersion = null;
      _fpgaVersion = null;
      _deployModules = null;
      InstrumentType = null;
      InstrumentId = 0;
      FirmwareType = null;
      IsSafeBoot = false;
      IsSimulator = false;
      IsPc = false;
      IsDeployEnabled = true;
      IsDeployBusy = false;
      IsDeploymentSupported = false;
      IsDevelopmentMode = false;
      StartupExitCodes = new SynchronizedCollection<ExitCode>();
    }

    /// <summary>
    /// Only these four fields come from the link; IsPc, FirmwareType and the versions stay as they
    /// were and must be set elsewhere.
    /// </summary>
    internal void InitializeWithConnectionData(InstrumentLink link)
    {
      InstrumentType = link.ConnectionData.InstrumentType;
      InstrumentId = link.ConnectionData.InstrumentId;
      IsSafeBoot = link.ConnectionData.IsSafeBoot;
      IsSimulator = link.ConnectionData.IsSimulator;
    }

    /// <summary>
    ///   Makes a deep copy of the DeployerInstrumentInformation object.
    /// </summary>
    /// <returns>The new cloned object.</returns>
    public DeployerInstrumentInformation Clone()
    {
      // MemberwiseClone shares reference fields, so each mutable member below gets its own copy
      // afterwards.
      var copy = (DeployerInstrumentInformation)MemberwiseClone();
      if (_productVersion != null)
      {
        // Version is cloned so the copy never shares an instance with this object.
        copy._productVersion = (Version)_productVersion.Clone();
      }
      if (_fpgaVersion != null)
      {
        copy._fpgaVersion = (Version)_fpgaVersion.Clone();
      }
      if (_deployModules != null)
      {
        // A new array with the same strings, so setting an element in one array leaves the other
        // unchanged.
        copy._deployModules = new string[_deployModules.Length];
        for (int i = 0; i < _deployModules.Length; ++i)
        {
          copy._deployModules[i] = _deployModules[i];
        }
      }
      // A fresh collection is needed; otherwise an exit code added to the copy would also appear
      // here, and the reverse.
      copy.StartupExitCodes = new SynchronizedCollection<ExitCode>();
      foreach (ExitCode exitCodeDto in StartupExitCodes)
      {
        // The ExitCode items are added as they are, not cloned.
        copy.StartupExitCodes.Add(exitCodeDto);
      }
      return copy;
    }

    public override string ToString()
    {
      var builder = new StringBuilder();
      builder.AppendFormat("InstrumentType={0}, ", InstrumentType);
      builder.AppendFormat("InstrumentId={0}, ", InstrumentId);
#pragma warning disable 612, 618
      // The "null" text keeps an unset FirmwareType apart from an empty one in the output.
      builder.AppendFormat("FirmwareType={0}, ", FirmwareType ?? "null");
#pragma warning restore 612, 618
      builder.Append("ProductVersion=");
      // The fields are read directly because the property getters would throw while a value is
      // unset.
      if (_productVersion == null)
      {
        builder.Append("#NA, ");
      }
      else
      {
        builder.AppendFormat("{0}, ", _productVersion);
      }
      builder.Append("FPGAVersion=");
      if (_fpgaVersion == null)
      {
        builder.Append("#NA, ");
      }
      else
      {
        builder.AppendFormat("{0}, ", _fpgaVersion);
      }
      builder.AppendFormat("IsDeployBusy={0}, ", IsDeployBusy);
      builder.AppendFormat("IsDeployEnabled={0}, ", IsDeployEnabled);
      builder.AppendFormat("IsSafeBoot={0}, ", IsSafeBoot);
      builder.AppendFormat("IsSimulator={0}, ", IsSimulator);
      builder.AppendFormat("IsPc={0}, ", IsPc);
      builder.AppendFormat("IsDeploymentSupported={0}, ", IsDeploymentSupported);
      builder.AppendFormat("IsDevelopmentMode={0}, ", IsDevelopmentMode);

      // The format argument is empty, so only the label is written; the value follows below.
      builder.AppendFormat("DeployModules={0}", "");
      if (_deployModules == null)
      {
        builder.Append("#NA");
      }
      else
      {
        builder.AppendFormat("\"{0}\"", string.Join(";", _deployModules));
      }

      builder.Append(", StartupExitCodes=");
      // With no exit codes, nothing is written after the label.
      builder.Append(string.Join(",", StartupExitCodes));
      return builder.ToString();
    }
  }
}
