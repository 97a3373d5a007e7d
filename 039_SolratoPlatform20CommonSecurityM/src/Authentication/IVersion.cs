using System;

namespace Solrato.Platform20.Common.SecurityManagement.Authentication
{
    /// <summary>
    /// The software version row of the running client.
    /// </summary>
    public interface IVersion
    {
        Guid VersionId { get; }

        string SoftwareVersion { get; }

        int Version1 { get; }

        int Version2 { get; }

        int Version3 { get; }

        int Version4 { get; }
    }
}
