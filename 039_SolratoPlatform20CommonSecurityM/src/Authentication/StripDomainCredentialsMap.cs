/*
 * ICredentialsMap that removes a domain prefix from the user name and keeps the password. Every
 * key counts as mapped, and adding or removing mappings does nothing.
 */
using System;
using Solrato.Platform20.Common.SecurityManagement.Models;

namespace Solrato.Platform20.Common.SecurityManagement.Authentication
{
    public class StripDomainCredentialsMap : ICredentialsMap
    {
        public bool MappingExists(UserCredentials key)
        {
            return true;
        }

        public UserCredentials GetMapping(UserCredentials key)
        {
            var index = key.UserName.IndexOf('\\');
            return new UserCredentials(index < 0 ? key.UserName : key.UserName.Substring(index + 1), key.Password);
        }

        public void RemoveMapping(UserCredentials key)
        {
        }

        public void AddMapping(UserCredentials key, UserCredentials value)
        {
        }
    }
}
