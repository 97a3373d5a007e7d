/*
 * Mutable software version record with a product name, an identifier and four numeric parts,
 * exposed through IVersion.
 */
using System;
using Solrato.Platform20.Common.SecurityManagement.Authentication;

namespace Solrato.Platform20.Common.SecurityManagement.Models
{
    public class Version : IVersion
    {
        public Guid VersionId { get; set; }

        public string SoftwareVersion
        {
            get { return FormattableString.Invariant($"{Version1}.{Version2}.{Version3}.{Version4}"); }
        }

        public string ProductName { get; set; }

        public int Version1 { get; set; }

        public int Version2 { get; set; }

        public int Version3 { get; set; }

        public int Version4 { get; set; }
    }
}
