/*
 * Wraps another license subsystem so that only a chosen subset of licenses is tested or checked
 * out. Each configuration is filtered to the allowed set before being forwarded, and a successful
 * checkout is re-wrapped so its session info lists every license the caller originally asked for.
 * Source creation is forwarded unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.LicenseManager;
using Solrato.Platform20.Common.RecoverableErrors;

namespace Solrato.Platform20.Common.SecurityManagement;

/// <summary>
///     Implements license process.
/// </summary>
public sealed class CheckOnlySomeLicenseSystem : ILicenseSubsystem
{
    public CheckOnlySomeLicenseSystem(IEnumerable<SolratoLicense> licensesToCheck, ILicenseSubsystem subsystem)
    {
        // The null check runs before ToHashSet through the null-conditional; the set drops
        // duplicates and gives fast Contains lookups for the filter.
        LicensesToCheck = licensesToCheck?.ToHashSet() ?? throw new ArgumentNullException(nameof(licensesToCheck));
        Subsystem = subsystem ?? throw new ArgumentNullException(nameof(subsystem));
    }

    private HashSet<SolratoLicense> LicensesToCheck { get; }
    private ILicenseSubsystem Subsystem { get; }

    public ILicenseSource CreateSource(string serverName)
    {
        return Subsystem.CreateSource(serverName);
    }

    public LicenseConnectionTestResult TestConnectionAndLicenseAvailability(LicenseConfiguration configuration)
    {
        return Subsystem.TestConnectionAndLicenseAvailability(CreateNewConfiguration(configuration));
    }

    public ErrorOrResult<LicenseConnectionTestResult, ILicenseSession> TryConnectAndCheckOutLicenses(
        LicenseConfiguration configuration)
    {
        var result = Subsystem.TryConnectAndCheckOutLicenses(CreateNewConfiguration(configuration));

        // On success the inner session holds only the filtered licenses; e.g. asking for A and B
        // with only A in the set checks out A but reports A and B.
        return result
            ? new FakedInfoLicenseSession(result.Result, new LicenseSessionInfo(result.Result.SessionInfo.LicenseSource,
                configuration.Licenses))
            : result;
    }

    private LicenseConfiguration CreateNewConfiguration(LicenseConfiguration configuration)
    {
        // Keeps the server and the requested order; if no license is in the set, an empty list is
        // forwarded.
        return new LicenseConfiguration(configuration.LicenseServer,
            configuration.Licenses.Where(LicensesToCheck.Contains));
    }
}
