/*
 * Both methods return an IUser: VerifyUser from a directory PrincipalContext and name,
 * GetOrCreateUser from name and full name.
 */
using System.DirectoryServices.AccountManagement;
using Solrato.Platform20.Common.SecurityManagement.Authentication;

namespace Solrato.Platform20.Common.SecurityManagement
{
    public interface IUserHandler
    {
        IUser VerifyUser(PrincipalContext pc, string userName);

        IUser GetOrCreateUser(string userName, string fullName);
    }
}
