/*
 * Mutable user record holding a name, a full name and a Guid identifier, exposed through IUser.
 */
using System;
using Solrato.Platform20.Common.SecurityManagement.Authentication;

namespace Solrato.Platform20.Common.SecurityManagement.Models
{
    public class User : IUser
    {
        public string Name { get; set; }

        public string FullName { get; set; }

        public Guid UserId { get; set; }
    }
}
