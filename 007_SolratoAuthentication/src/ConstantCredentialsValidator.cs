using System.Threading.Tasks;

namespace Solrato.Authentication
{
    /// <summary>
    /// Represents an implementation of a <see cref="ICredentialsValidator"/> instance which returns a constant valid/invalid result for any credentials presented to it.
    /// </summary>
    public sealed class ConstantCredentialsValidator
        : ICredentialsValidator
    {
        /// <summary>
        /// Instantiates a new instance of a <see cref="ConstantCredentialsValidator"/>.
        /// </summary>
        /// <param name="result">The result of the <see cref="AreValidCredentials(Credentials)"/> method.</param>
        public ConstantCredentialsValidator(CredentialValidationResult result)
        {
            // Every caller gets the same result, whatever the credentials.
            Result = result;
        }

        /// <summary>
        /// The result that is yielded by this validator.
        /// </summary>
        private CredentialValidationResult Result { get; }

        /// <inheritdoc />
        public Task<CredentialValidationResult> AreValidCredentials(Credentials credentials)
        {
            // The credentials are never inspected, and a null argument is accepted.
            return Task.FromResult(Result);
        }
    }
}
