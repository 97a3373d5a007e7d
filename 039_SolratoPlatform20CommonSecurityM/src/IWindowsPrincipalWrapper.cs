using System.DirectoryServices.AccountManagement;
using System.Security.Principal;

namespace Solrato.Platform20.Common.SecurityManagement
{
    /// <summary>
    /// The Windows principal and directory look-ups, behind an interface so they can be replaced.
    /// </summary>
    public interface IWindowsPrincipalWrapper
    {
        IPrincipal CurrentPrincipal { get; }

        PrincipalContext CreatePrincipalContext(ContextType contextType, string domainName);

        string WindowsIdentityCurrentUserName { get; }
    }
}
