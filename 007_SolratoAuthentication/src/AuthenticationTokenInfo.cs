using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;

namespace Solrato.Authentication
{
    /// <summary>
    /// Contains claims that were made for a specific token.
    /// </summary>
    public sealed class AuthenticationTokenInfo
        : IEquatable<AuthenticationTokenInfo>
    {
        /// <summary>
        /// Initializes a new <see cref="AuthenticationTokenInfo"/>.
        /// </summary>
        /// <param name="token">The authentication token.</param>
        /// <param name="account">The account associated with the <paramref name="token"/>.</param>
        /// <param name="claims">The claims associated with the <paramref name="token"/> and <paramref name="account"/>.</param>
        public AuthenticationTokenInfo(AuthenticationToken token, string account, IEnumerable<string> claims)
            : this(token.GetBytes(), CalculateSaltedHash(token), token.ExpiryTime, account, claims)
        {
            // Do nothing
        }

        /// <summary>
        /// Constructs an authentication token info that has no associated <see cref="Token"/>. This is used internally by the authentication system.
        /// </summary>
        /// <param name="tokenHash">The salted token hash corresponding to the token.</param>
        /// <param name="expiryTime">The expiry time of the token.</param>
        /// <param name="account">The account the token is associated with.</param>
        /// <param name="claims">The claims that the token is associated with.</param>
        public AuthenticationTokenInfo(SaltedHash tokenHash, DateTimeOffset expiryTime, string account, IEnumerable<string> claims)
            : this(AuthenticationToken.NullToken.GetBytes(), tokenHash, expiryTime, account, claims)
        {
            // Do nothing
        }

        /// <summary>
        /// Constructs a <see cref="AuthenticationTokenInfo"/> that is an actual authentication token with the specified information.
        /// </summary>
        /// <param name="token">The bytes of the token.</param>
        /// <param name="tokenHash">The salted hash of the token.</param>
        /// <param name="expiryTime">The expiry time of the token.</param>
        /// <param name="account">The account the token is associated with.</param>
        /// <param name="claims">The claims that the token is associated with.</param>
        private AuthenticationTokenInfo(IEnumerable<byte> token, SaltedHash tokenHash, DateTimeOffset expiryTime, string account, IEnumerable<string> claims)
        {
            // An empty token list marks an info that holds only a hash, and HasToken is false for
            // it.
            Token = token.ToArray();
            TokenHash = tokenHash ?? throw new ArgumentNullException(nameof(tokenHash));
            ExpiryTime = expiryTime;
            Account = account ?? throw new ArgumentNullException(nameof(account));
            // The claims are copied into a list so that a lazily evaluated source is read only
            // once.
            Claims = claims?.ToList() ?? throw new ArgumentNullException(nameof(claims));
            // Token is never null after the copy above, so for a hash-only info this builds a
            // token with empty bytes and the real expiry, not NullToken itself.
            ActualToken = Token is null ? AuthenticationToken.NullToken : new AuthenticationToken(Token.ToArray(), ExpiryTime);
        }
        
        /// <summary>
        /// The actual token that was issued to the account.
        /// </summary>
        public IReadOnlyList<byte> Token { get; }

        /// <summary>
        /// The hash of the token that was issued to the account.
        /// </summary>
        public SaltedHash TokenHash { get; }

        /// <summary>
        /// The <see cref="System.DateTimeOffset"/> representing the time when the token is no longer valid.
        /// </summary>
        public DateTimeOffset ExpiryTime { get; }

        /// <summary>
        /// The account that the token was issued to.
        /// </summary>
        public string Account { get; }

        /// <summary>
        /// The claims that have been made about the account the token was issued to.
        /// </summary>
        public IEnumerable<string> Claims { get; }

        /// <summary>
        /// Gets a value indicating if this instance is actually a token.
        /// </summary>
        public bool HasToken => Token?.Count > 0;

        /// <summary>
        /// Gets the actual <see cref="AuthenticationToken"/> that the claims are associated with.
        /// </summary>
        public AuthenticationToken ActualToken { get; }
        
        /// <summary>
        /// Calculates the remaining lifetime of the token at the specified time.
        /// </summary>
        /// <param name="time">The time to calculate the remaining time at.</param>
        /// <returns>A <see cref="System.TimeSpan"/> representing this remaining lifetime of the token, or <see cref="System.TimeSpan.Zero"/> if it is expired.</returns>
        public TimeSpan RemainingTimeAt(DateTimeOffset time)
        {
            return IsExpiredAt(time) ? System.TimeSpan.Zero : ExpiryTime - time;
        }

        /// <summary>
        /// Gets a value indicating if the token is expired at the specified time.
        /// </summary>
        /// <param name="time">The time to check if the token is expired at.</param>
        /// <returns>True if the token is expired at the specified <paramref name="time"/>, false otherwise.</returns>
        public bool IsExpiredAt(DateTimeOffset time)
        {
            return time >= ExpiryTime;
        }

        /// <summary>
        /// Calculates the salted token hash for the given token.
        /// </summary>
        /// <param name="token">The token to calculate the hash information for.</param>
        /// <returns>The calculated <see cref="SaltedHash"/> for the specified <paramref name="token"/>.</returns>
        private static SaltedHash CalculateSaltedHash(AuthenticationToken token)
        {
            // A fresh random salt is drawn every time, so hashing the same token twice gives
            // unequal SaltedHash values and unequal infos.
            return SaltedHash.Create(SaltGenerator, token.GetBytes().ToArray(), SaltSize);
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return Equals(obj as AuthenticationTokenInfo);
        }

        /// <inheritdoc />
        public bool Equals(AuthenticationTokenInfo other)
        {
            // Identity is the salt and hash together, not the account or claims. Two infos built
            // separately from the same token are therefore never equal.
            return other != null && EqualityComparer<SaltedHash>.Default.Equals(TokenHash, other.TokenHash);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return TokenHash.GetHashCode();
        }

        /// <summary>
        /// The <see cref="RandomNumberGenerator"/> used to generate salt when hashing authentication tokens.
        /// </summary>
        private static RandomNumberGenerator SaltGenerator { get; } = RandomNumberGenerator.Create();
        
        /// <summary>
        /// Gets a <see cref="AuthenticationTokenInfo"/> representing a token with no claims, used when there are no valid claims that could be associated 
        /// with a specific token (such as a failed token lookup).
        /// </summary>
        public static AuthenticationTokenInfo NullTokenNoClaims { get; } = new AuthenticationTokenInfo(AuthenticationToken.NullToken, "", Array.Empty<string>());

        /// <summary>
        /// The size of the hash salt, in bytes.
        /// </summary>
        private const int SaltSize = 1024;
    }
}
