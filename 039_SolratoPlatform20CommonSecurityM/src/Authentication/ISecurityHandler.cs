using System.Collections.Generic;
using Solrato.Platform20.Common.SecurityManagement.Models;
using Solrato.Platform20.Common.SecurityManagement.Navigation;

namespace Solrato.Platform20.Common.SecurityManagement.Authentication
{
    /// <summary>
    /// The signed-in user, their database roles and the database connection of a client.
    /// </summary>
    public interface ISecurityHandler
    {
        IUser CurrentUser { get; }

        IEnumerable<string> UserRoles { get; }

        bool IsUserInRole(string role);

        /// <summary>
        /// True when the user holds a GxP role.
        /// </summary>
        bool IsGxP { get; }

        bool ProceedAllowed { get; }

        IVersion Version { get; }

        INavigator Navigator { get; }

        string DatabaseAlias { get; }

        string DatabaseConnectionString { get; }

        DbVersionModel GetExpectedDbVersionModel();
    }
}
