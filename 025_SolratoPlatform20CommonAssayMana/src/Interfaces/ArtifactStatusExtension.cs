using System;
using Solrato.Platform20.DAL.Entity.Models;


namespace Solrato.Platform20.Common.AssayManagement.Interfaces
{
    public static class ArtifactStatusExtension
    {
        /// <summary>
        /// Converts an ArtifactStatus value to a displayable string.
        /// </summary>
        /// <param name="artifactStatus">The artifact status to convert.</param>
        /// <returns>A displayable representation of the artifact status.</returns>
        public static string ToDisplayString(this ArtifactStatus artifactStatus)
        {
            // Each known status maps to fixed English text, and None shows as "N/A" rather than an
            // empty string.
            switch (artifactStatus)
            {
                case ArtifactStatus.None:
                    return "N/A";
                case ArtifactStatus.Draft:
                    return "Draft";
                case ArtifactStatus.PendingSignature:
                    return "Pending signature";
                case ArtifactStatus.Released:
                    return "Released";
                case ArtifactStatus.Rejected:
                    return "Rejected";
                default:
                    // Any value outside the listed cases throws, including a new enum member or a
                    // cast integer. A status added to ArtifactStatus must also be added here, or
                    // display code will fail at runtime.
                    throw new ArgumentOutOfRangeException(nameof(artifactStatus), artifactStatus, null);
            }
        }
    }
}
