using System;
using System.Security;

namespace Solrato.Authentication
{
    /// <summary>
    /// Represents a <see cref="Credentials"/> token that is presented during authentication.
    /// </summary>
    public sealed class Credentials
    {
        /// <summary>
        /// Initializes a new <see cref="Credentials"/>.
        /// </summary>
        /// <param name="userName">The user or account name of the credentials.</param>
        /// <param name="password">The password for the credentials.</param>
        public Credentials(string userName, string password)
        {
            // Null is rejected here, so validators can compare both values without null checks.
            UserName = userName ?? throw new ArgumentNullException(nameof(userName));
            Password = password ?? throw new ArgumentNullException(nameof(password));
        }

        /// <summary>
        /// The username or account associated with these <see cref="Credentials"/>.
        /// </summary>
        public string UserName { get; }

        /// <summary>
        /// The password for this <see cref="Credentials"/>.
        /// </summary>
        public string Password { get; }
    }
}
