using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Authentication
{
    /// <summary>
    /// Represents the result of a credential validation, indicating if the credential is valid, and containing
    /// any claims associated with the credential.
    /// </summary>
    public sealed class CredentialValidationResult
    {
        /// <summary>
        /// Instantiates a new <see cref="CredentialValidationResult"/>.
        /// </summary>
        /// <param name="crendentialsAccepted">True if the credentials are accepted as valid, false otherwise.</param>
        /// <param name="validClaims">The claims associated with the validation result.</param>
        public CredentialValidationResult(bool crendentialsAccepted, IEnumerable<string> validClaims)
        {
            CrendentialsAccepted = crendentialsAccepted;
            // Null claims are rejected, but an empty sequence is allowed even for a rejected
            // validation.
            ValidClaims = validClaims ?? throw new ArgumentNullException(nameof(validClaims));
        }

        /// <summary>
        /// If true, the credentials are accepted as valid. False otherwise.
        /// </summary>
        public bool CrendentialsAccepted { get; }

        /// <summary>
        /// The claims associated with a validation result (if any).
        /// </summary>
        public IEnumerable<string> ValidClaims { get; }

        /// <summary>
        /// Gets a <see cref="CredentialValidationResult"/> representing a validation failure.
        /// </summary>
        public static CredentialValidationResult ValidationFailed { get; } = new CredentialValidationResult(false, Enumerable.Empty<string>());
    }
}
