/*
 * Pass-through ICredentialsMap: GetMapping returns the given credentials unchanged, every key
 * counts as mapped, and adding or removing mappings does nothing.
 */
using Solrato.Platform20.Common.SecurityManagement.Models;

namespace Solrato.Platform20.Common.SecurityManagement.Authentication
{
    public class IdentityCredentialsMap : ICredentialsMap
    {
        public void AddMapping(UserCredentials key, UserCredentials value)
        {
        }

        public UserCredentials GetMapping(UserCredentials key)
        {
            return key;
        }

        public bool MappingExists(UserCredentials key)
        {
            return true;
        }

        public void RemoveMapping(UserCredentials key)
        {
        }
    }
}
