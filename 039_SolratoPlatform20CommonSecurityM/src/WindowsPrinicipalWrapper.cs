using System.DirectoryServices.AccountManagement;
using System.Security.Principal;

namespace Solrato.Platform20.Common.SecurityManagement
{
    /// <summary>
    /// Provide a wrapper around the .NET principal to allow for unit testing.
    /// </summary>
    public class WindowsPrinicipalWrapper : IWindowsPrincipalWrapper
    {
        /// <summary>
        /// The current priniple.
        /// </summary>
        public IPrincipal CurrentPrincipal
        {
            // Builds a fresh principal on each read, so it reflects any impersonation in effect on
            // the calling thread.
            get { return new WindowsPrincipal(WindowsIdentity.GetCurrent()); }
        }

        /// <summary>
        /// Creates a new PrincipalContext for the over given domain.
        /// </summary>
        public PrincipalContext CreatePrincipalContext(ContextType contextType, string domainName)
        {
            return new PrincipalContext(contextType, domainName);
        }

        /// <summary>
        /// The name of the credential.
        /// </summary>
        public string WindowsIdentityCurrentUserName
        {
            // Reads the identity of the thread at the time of the call, which may be an
            // impersonated one.
            get { return WindowsIdentity.GetCurrent().Name; }
        }
    }
}
