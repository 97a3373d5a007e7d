namespace Solrato.Authentication
{
    /// <summary>
    /// Represents the result of an authentication operation.
    /// </summary>
    public sealed class AuthenticationResult
    {
        /// <summary>
        /// Instantiates a new <see cref="AuthenticationResult"/> with the specified <paramref name="token"/> as an instance of a <see cref="AuthenticationResult"/>.
        /// </summary>
        /// <param name="token">The token associated with the result.</param>
        public AuthenticationResult(AuthenticationToken token)
            : this(token, true)
        {
            // Do nothing
        }

        /// <summary>
        /// Instantiates a new <see cref="AuthenticationResult"/>.
        /// </summary>
        /// <param name="token">The token emitted along with the authentication result.</param>
        /// <param name="authenticationSuccessful">True if the authentication succeeded, false otherwise.</param>
        private AuthenticationResult(AuthenticationToken token, bool authenticationSuccessful)
        {
            // The public constructor always passes true, so a failed result can only come from
            // AuthenticationFailed.
            Token = token;
            AuthenticationSuccessful = authenticationSuccessful;
        }

        /// <summary>
        /// The token associated with the authentication request (not set for failed requests).
        /// </summary>
        public AuthenticationToken Token { get; }

        /// <summary>
        /// If true, the authentication operation succeeded. If false, a token was not issued.
        /// </summary>
        public bool AuthenticationSuccessful { get; }

        /// <summary>
        /// An <see cref="AuthenticationResult"/> representing a failed authentication request.
        /// </summary>
        public static AuthenticationResult AuthenticationFailed { get; } = new AuthenticationResult(AuthenticationToken.NullToken, false);
    }
}
