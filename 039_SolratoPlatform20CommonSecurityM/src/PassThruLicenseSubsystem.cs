/*
 * Handles licensing without contacting a server. With no error configured, tests succeed,
 * checkouts return a session faked from the configuration, and sources are always available; with
 * an error, tests and checkouts return that error and sources come from a NullLicenseManager.
 */
using Solrato.Platform20.Common.LicenseManager;
using Solrato.Platform20.Common.RecoverableErrors;

namespace Solrato.Platform20.Common.SecurityManagement;

/// <summary>
///     Implements license process.
/// </summary>
public sealed class PassThruLicenseSubsystem : ILicenseSubsystem
{
    /// <summary>
    /// NoError holds a null error, which every member checks to pick the success path.
    /// </summary>
    public static PassThruLicenseSubsystem NoError { get; } = new PassThruLicenseSubsystem(null!);

    public PassThruLicenseSubsystem(LicenseConnectionTestResult error)
    {
        Error = error;
    }

    private LicenseConnectionTestResult Error { get; }

    public ErrorOrResult<LicenseConnectionTestResult, ILicenseSession> TryConnectAndCheckOutLicenses(
        LicenseConfiguration configuration)
    {
        // The explicit cast gives both branches of the conditional a common ErrorOrResult type.
        return Error != null
            ? (ErrorOrResult<LicenseConnectionTestResult, ILicenseSession>)Error
            : LicenseSession.FakeFromConfiguration(configuration);
    }

    public LicenseConnectionTestResult TestConnectionAndLicenseAvailability(LicenseConfiguration configuration) =>
        Error == null ? LicenseConnectionTestResult.Success : Error;

    public ILicenseSource CreateSource(string serverName) => Error == null
        ? new AlwaysAvailableLicenseSource(serverName)
        : (ILicenseSource)new NullLicenseManager(serverName, false);
}
