using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Solrato.Authentication
{
    /// <summary>
    /// Represents an implementation of a <see cref="ICredentialsValidator"/> which is statically programmed with a set of <see cref="Credentials"/> + claims.
    /// </summary>
    public sealed class StaticCredentialsValidator
        : ICredentialsValidator
    {
        /// <summary>
        /// Instantiates a new <see cref="StaticCredentialsValidator"/> with the specified collection of <see cref="Credentials"/> and each <see cref="Credentials"/> claims.
        /// </summary>
        /// <param name="credentials">The <see cref="Credentials"/> + claims to set up the static validator with.</param>
        public StaticCredentialsValidator(IEnumerable<(Credentials Credentials, IEnumerable<string> Claims)> credentials)
        {
            // ToDictionary throws on duplicate user names and on a null entry.
            Credentials = credentials?
                .ToDictionary(c => c.Credentials.UserName) ??
                          throw new ArgumentNullException(nameof(credentials));
        }

        /// <summary>
        /// The <see cref="Credentials"/> that the <see cref="StaticCredentialsValidator"/> knows how to validate and its related claims.
        /// </summary>
        private Dictionary<string, (Credentials Credentials, IEnumerable<string> Claims)> Credentials { get; }

        /// <inheritdoc />
        public Task<CredentialValidationResult> AreValidCredentials(Credentials credentials)
        {
            // An unknown user leaves the tuple at its default, so the claims fall back to empty
            // and the password check is never reached.
            return Task.FromResult(
                new CredentialValidationResult(
                    Credentials.TryGetValue(credentials.UserName, out var validatedCredentials) &&
                    credentials.Password == validatedCredentials.Credentials.Password,
                    validatedCredentials.Claims ?? Enumerable.Empty<string>()));
        }
    }
}
