using System;
using Solrato.Platform20.Common.LicenseManager;
using Solrato.Platform20.Common.RecoverableErrors;

namespace Solrato.Platform20.Common.SecurityManagement;

/// <summary>
///     Implements license process.
/// </summary>
public sealed partial class LicenseSubsystem : ILicenseSubsystem
{
    /// <summary>
    /// The factory is called once per CreateSource call, so each call yields a new license source
    /// that the caller owns and must dispose.
    /// </summary>
    public LicenseSubsystem(Func<string, ILicenseSource> licenseSourceFactoryMethod)
    {
        LicenseSourceFactoryMethod
            = licenseSourceFactoryMethod ?? throw new ArgumentNullException(nameof(licenseSourceFactoryMethod));
    }

    private Func<string, ILicenseSource> LicenseSourceFactoryMethod { get; }

    public ILicenseSource CreateSource(string serverName)
    {
        return LicenseSourceFactoryMethod(serverName);
    }

    /// <summary>
    ///     Try to retrieve a connection to the license server and check out the licenses needed.
    /// </summary>
    /// <param name="configuration">The license configuration.</param>
    /// <returns>
    ///     The results represents either a license session
    ///     or a result explains why connecting/checking out did not work.
    /// </returns>
    public ErrorOrResult<LicenseConnectionTestResult, ILicenseSession> TryConnectAndCheckOutLicenses(
        LicenseConfiguration configuration)
    {
        // Availability is tested before anything is checked out, so a failed test returns its
        // reason without creating a license source.
        var result = TestConnectionAndLicenseAvailability(configuration);

        if (!result.IsSuccessful)
        {
            return result;
        }

        // Declared outside the try block so the catch can dispose a source that was created before
        // checkout threw.
        ILicenseSource? licenseSource = null;
        try
        {
            licenseSource = CreateSource(configuration.LicenseServer);
            return new LicenseSession(licenseSource, configuration.Licenses);
        }
        catch (LicenseCheckoutException ex)
        {
            // A source is disposed here only when checkout failed; on success the new session
            // holds it.
            licenseSource?.Dispose();
            return new LicenseConnectionTestResult(ex.CheckoutErrorMessage);
        }
    }
}
