using Solrato.Platform20.Common.SecurityManagement.Models;

namespace Solrato.Platform20.Common.SecurityManagement.Authentication
{
    /// <summary>
    /// Maps the credentials a user signs in with to the credentials used for the database.
    /// </summary>
    public interface ICredentialsMap
    {
        void AddMapping(UserCredentials key, UserCredentials value);

        UserCredentials GetMapping(UserCredentials key);

        bool MappingExists(UserCredentials key);

        void RemoveMapping(UserCredentials key);
    }
}
