using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

#pragma warning disable 618
namespace Solrato.Authentication
{
    /// <summary>
    /// Represents a token that may be used to authenticate requests.
    /// </summary>
    public readonly struct AuthenticationToken
        : IEquatable<AuthenticationToken>
    {
        /// <summary>
        /// Instantiates a new <see cref="AuthenticationToken"/>.
        /// </summary>
        /// <param name="token">The actual token.</param>
        /// <param name="expiryTime">The time when the token expires.</param>
        public AuthenticationToken(byte[] token, System.DateTimeOffset expiryTime)
        {
            // A default-constructed struct skips this check and leaves the field null, which the
            // Token property covers.
            _token = token ?? throw new System.ArgumentNullException(nameof(token));
            ExpiryTime = expiryTime;
        }

        /// <summary>
        /// The actual token used to identify the authenticated entity.
        /// </summary>
        private byte[] Token => _token ?? System.Array.Empty<byte>();

        /// <summary>
        /// Gets the <see cref="System.DateTimeOffset"/> representing the time the token expires.
        /// </summary>
        public System.DateTimeOffset ExpiryTime { get; }

        /// <inheritdoc />
        public override string ToString()
        {
            // The output includes the full token in base64, so anything that logs this string
            // exposes a usable token.
            return $"{AsBase64Encoded()} (Expires {ExpiryTime})";
        }

        /// <summary>
        /// Returns a base64 encoding of this token, suitable for emitting over plaintext channels without destroying information.
        /// </summary>
        /// <returns>Returns a base64 encoded <see cref="string"/>.</returns>
        public string AsBase64Encoded()
        {
            return System.Convert.ToBase64String(Token);
        }

        /// <summary>
        /// Returns the bytes that represents this token.
        /// </summary>
        /// <returns>A <see cref="IReadOnlyList{T}"/> of bytes.</returns>
        public IReadOnlyList<byte> GetBytes()
        {
            return Token;
        }

        /// <summary>
        /// Calculates the remaining time that this token should be valid.
        /// </summary>
        /// <param name="time">The current time.</param>
        /// <returns>A <see cref="System.TimeSpan"/> representing the remaining time this token is valid for.</returns>
        public System.TimeSpan RemainingTimeAt(System.DateTimeOffset time)
        {
            // Clamps to zero so that callers comparing remaining time never see a negative span.
            return IsExpiredAt(time) ? System.TimeSpan.Zero : ExpiryTime - time;
        }

        /// <summary>
        /// Gets a value indicating if this token is expired at the specified time.
        /// </summary>
        /// <param name="time">The time to check the token for expiry.</param>
        /// <returns>True if the token is expired, false otherwise.</returns>
        public bool IsExpiredAt(System.DateTimeOffset time)
        {
            // A token is already expired at the exact instant of ExpiryTime.
            return time >= ExpiryTime;
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return obj is AuthenticationToken token && Equals(token);
        }

        /// <inheritdoc />
        public bool Equals(AuthenticationToken other)
        {
            // Equality uses the bytes only and ignores ExpiryTime, so the same bytes with
            // different expiries are the same dictionary key.
            var token = Token;
            if (token.Length != other.Token.Length)
            {
                return false;
            }

            for (var i = 0; i < token.Length; i++)
            {
                if (token[i] != other.Token[i])
                {
                    return false;
                }
            }

            return true;
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            var token = Token;
            // Folds every byte into the hash, so hashing cost grows with token length, for example
            // 64 steps for a 64-byte token.
            var hashCode = -548655899;
            for (var i = 0; i < token.Length; i++)
            {
                hashCode = hashCode * -1521134295 + EqualityComparer<byte>.Default.GetHashCode(token[i]);
            }

            return hashCode;
        }

        /// <summary>
        /// Compares two tokens to see if they are equal.
        /// </summary>
        /// <param name="left">The left side of the comparison.</param>
        /// <param name="right">The right side of the comparison.</param>
        /// <returns>True if they are equal, false if they are not.</returns>
        public static bool operator ==(AuthenticationToken left, AuthenticationToken right)
        {
            return left.Equals(right);
        }

        /// <summary>
        /// Compares two tokens to see if they are not equal.
        /// </summary>
        /// <param name="left">The left side of the comparison.</param>
        /// <param name="right">The right side of the comparison.</param>
        /// <returns>True if they are not equal, false if they are.</returns>
        public static bool operator !=(AuthenticationToken left, AuthenticationToken right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Gets an authentication token representing a null token.
        /// </summary>
        public static AuthenticationToken NullToken { get; } = new AuthenticationToken(Array.Empty<byte>(), DateTimeOffset.MinValue);

        /// <summary>
        /// The token used to authenticate accounts.
        /// </summary>
        private readonly byte[] _token;
    }
}
