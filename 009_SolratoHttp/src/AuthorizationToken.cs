/*
 * Holds an opaque authorization byte string together with its expiry instant. Equality, hashing
 * and the NullToken sentinel depend on the bytes alone and ignore ExpiryTime. The expiry checks
 * take the time as a parameter instead of reading a clock, so their results follow only from their
 * inputs.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Http
{
    public readonly struct AuthorizationToken: IEquatable<AuthorizationToken>
    {
        private readonly byte[] _token;

        public AuthorizationToken(byte[] token, DateTimeOffset expiryTime)
        {
            _token = token ?? throw new ArgumentNullException(nameof(token));

            ExpiryTime = expiryTime;
        }

        /// <summary>
        /// Falls back to an empty array because default(AuthorizationToken) skips the constructor
        /// and leaves _token null. Every member reads through here, so a default value behaves like
        /// NullToken.
        /// </summary>
        private byte[] Token
        {
            get
            {
                return _token ?? Array.Empty<byte>();
            }
        }
        public DateTimeOffset ExpiryTime { get; }

        public override string ToString()
        {
            return $"{AsBase64Encoded()} (Expires {ExpiryTime})";
        }

        public string AsBase64Encoded()
        {
            return Convert.ToBase64String(Token);
        }

        public IReadOnlyList<byte> GetBytes()
        {
            return Token;
        }

        public TimeSpan RemainingTimeAt(DateTimeOffset time)
        {
            // Never negative: with expiry at 10:00, a time of 09:58 gives two minutes, while 10:00
            // or later counts as expired and gives zero.
            return IsExpiredAt(time) ? TimeSpan.Zero : ExpiryTime - time;
        }

        public bool IsExpiredAt(DateTimeOffset time)
        {
            return time >= ExpiryTime;
        }

        public override bool Equals(object obj)
        {
            return obj is AuthorizationToken ot && Equals(ot);
        }

        /// <summary>
        /// Compares the lengths first and then each byte, so two empty tokens are equal whatever
        /// their expiry.
        /// </summary>
        public bool Equals(AuthorizationToken other)
        {
            var thisBytes = Token;
            if (thisBytes.Length != other.Token.Length)
            {
                return false;
            }

            for (int i = 0; i < thisBytes.Length; ++i)
            {
                if (thisBytes[i] != other.Token[i])
                {
                    return false;
                }
            }

            return true;
        }

        public override int GetHashCode()
        {
            var thisBytes = Token;
            int hashCode = -548655899;
            // Folds in each byte in order so that the hash, like Equals, depends only on the
            // bytes. An empty token hashes to the starting value.
            for (int i = 0; i < thisBytes.Length; ++i)
            {
                hashCode = hashCode * -1521134295 + EqualityComparer<byte>.Default.GetHashCode(thisBytes[i]);
            }
            return hashCode;
        }

        public static bool operator ==(AuthorizationToken left, AuthorizationToken right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(AuthorizationToken left, AuthorizationToken right)
        {
            return !(left == right);
        }

        public static AuthorizationToken NullToken { get; } = new AuthorizationToken(Array.Empty<byte>(), DateTimeOffset.MinValue);
    }
}
