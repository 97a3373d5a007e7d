/*
 * Splits an account name at its first backslash into Domain and Username, and can rebuild the name
 * or put it under another domain. When there is no backslash, Domain is empty. For example,
 * CORP\ann\x gives Domain CORP and Username ann\x.
 */
using System;

namespace Solrato.Platform20.Common.Windows
{
    /// <summary>
    /// A Windows account name in the form DOMAIN\user, or a bare user name without a domain.
    /// </summary>
    public sealed class WindowsUsername
    {
        private const char Separator = '\\';

        public WindowsUsername(string fullUsername)
        {
            if (fullUsername == null)
            {
                throw new ArgumentNullException(nameof(fullUsername));
            }

            var separatorIndex = fullUsername.IndexOf(Separator);
            if (separatorIndex < 0)
            {
                Domain = string.Empty;
                Username = fullUsername;
            }
            else
            {
                Domain = fullUsername.Substring(0, separatorIndex);
                Username = fullUsername.Substring(separatorIndex + 1);
            }
        }

        public string Domain { get; }

        public string Username { get; }

        public bool HasDefinedDomain => Domain.Length > 0;

        public string DomainAndUsername => HasDefinedDomain ? Domain + Separator + Username : Username;

        /// <summary>
        /// A null or empty domain produces a leading backslash, which parses back as an empty
        /// Domain, so the result has no domain.
        /// </summary>
        public WindowsUsername WithDomain(string domain) => new WindowsUsername(domain + Separator + Username);

        public override string ToString() => DomainAndUsername;
    }
}
