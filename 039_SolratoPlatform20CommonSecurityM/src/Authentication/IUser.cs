/*
 * A user's sign-in name, full name and Guid identifier.
 */
using System;

namespace Solrato.Platform20.Common.SecurityManagement.Authentication
{
    public interface IUser
    {
        string Name { get; }

        string FullName { get; }

        Guid UserId { get; }
    }
}
