namespace Solrato.InstrumentCommunication.Deployment
{
  using System;
  using System.Diagnostics;

  /// <summary>
  ///   This class represents the persistent state of a deployment.
  /// </summary>
  internal class DeployerPersistentState
  {
    /// <summary>
    /// This field is static, so every DeployerPersistentState instance shares one value, and Reset
    /// on any instance clears it for all.
    /// </summary>
    private static Version _successfullyDeployedVersion = new Version();

    /// <summary>
    ///   Gets or sets the reboot count.
    /// </summary>
    /// <value>
    ///   The reboot count.
    /// </value>
    public int RebootCount { get; set; }

    /// <summary>
    ///   Mandator since V3.2, indicates the deployed fpga bit file.
    ///   Enables starting proper maintenance firmware after firmware package deployment prior to instrument auto reset.
    /// </summary>
    public Version DeployedFpgaVersion { get; set; }

    /// <summary>
    ///   Gets or sets the version of the successfully deployed firmware.
    /// </summary>
    /// <value>
    ///   The successfully deployed version.
    /// </value>
    public Version SuccessfullyDeployedVersion
    {
      get
      {
        return _successfullyDeployedVersion;
      }

      set
      {
        _successfullyDeployedVersion = value;
      }
    }

    public uint SuccessfullyDeployedOnInstrumentId { get; set; }

    /// <summary>
    ///   Checks if the FPGA version to be deployed in this package was already deployed
    /// </summary>
    /// <param name="versionToDeploy">The version to check for</param>
    /// <returns>true when the version was already deployed</returns>
    public bool CheckIfFpgaVersionWasAlreadyDeployed(Version versionToDeploy)
    {
      // The assert only runs in debug builds; in release builds a null argument reaches Equals and
      // returns false.
      Debug.Assert(versionToDeploy != null, "versionToDeploy must not be null");

      if (this.DeployedFpgaVersion == null)
      {
        return false;
      }
      return this.DeployedFpgaVersion.Equals(versionToDeploy);
    }

    /// <summary>
    ///   Initializes a new instance of the <see cref="DeployerPersistentState" /> class.
    /// </summary>
    public DeployerPersistentState()
    {
      this.Reset();
    }

    /// <summary>
    ///   Resets the persistent state.
    /// </summary>
    public void Reset()
    {
      this.RebootCount = 0;
      this.DeployedFpgaVersion = null;
      this.SuccessfullyDeployedOnInstrumentId = 0;
      // An empty Version() is 0.0, meaning no successful deployment is remembered.
      this.SuccessfullyDeployedVersion = new Version();
    }

    /// <summary>
    ///   Resets the state to the state needed for the initial version check.
    /// </summary>
    public void ResetSuccessfullyDeployedVersion()
    {
      // Only the deployed version is cleared; RebootCount, DeployedFpgaVersion and the instrument
      // ID are kept.
      this.SuccessfullyDeployedVersion = new Version();
    }
  }
}
