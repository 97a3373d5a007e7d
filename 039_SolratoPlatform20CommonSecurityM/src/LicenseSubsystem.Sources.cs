using System.Linq;
using Common.GateKeeper;
using Solrato.Platform20.Common.LicenseManager;

namespace Solrato.Platform20.Common.SecurityManagement;

/// <summary>
///     The licence server source and the availability test.
/// </summary>
public sealed partial class LicenseSubsystem
{
    /// <summary>
    ///     Sources licences from the licence server (or licence file) the configuration names.
    /// </summary>
    public LicenseSubsystem()
        : this(CreateLicenseServerSource)
    {
    }

    internal static ILicenseSource CreateLicenseServerSource(string serverName)
    {
        return new LicenseServerSource(new GateKeeper(LicenseManagerFactory.LicenseTypeFromSource(serverName), serverName),
            serverName, false);
    }

    /// <summary>
    ///     Connects to the licence source and reports the configured licences that have no free seat;
    ///     nothing is checked out.
    /// </summary>
    public LicenseConnectionTestResult TestConnectionAndLicenseAvailability(LicenseConfiguration configuration)
    {
        using var source = CreateSource(configuration.LicenseServer);
        try
        {
            if (!source.ConnectedToServer())
            {
                return new LicenseConnectionTestResult("Failed to connect to the license server " + configuration.LicenseServer + ".");
            }
        }
        catch (LicenseCheckoutException ex)
        {
            return new LicenseConnectionTestResult(ex.CheckoutErrorMessage);
        }

        var unavailableLicenses = configuration.Licenses.Where(license =>
        {
            var usage = source.GetLicenseUsageInfo(license);
            return !usage.IsUncounted && usage.Available <= 0;
        }).ToList();

        return unavailableLicenses.Any()
            ? new LicenseConnectionTestResult(unavailableLicenses)
            : LicenseConnectionTestResult.Success;
    }
}
