using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;

namespace Solrato.Authentication
{
    /// <summary>
    /// Represents a random salted hash of a token.
    /// </summary>
    public sealed class SaltedHash
        : IEquatable<SaltedHash>
    {
        /// <summary>
        /// Initializes a new <see cref="SaltedHash"/>.
        /// </summary>
        /// <param name="salt">The salt along with which the hash was calculated.</param>
        /// <param name="hash">The calculated hash.</param>
        public SaltedHash(byte[] salt, byte[] hash)
        {
            // Both arrays are copied so that later changes by the caller cannot alter the identity
            // used for equality.
            SaltBytes = salt?.ToArray() ?? throw new ArgumentNullException(nameof(salt));
            HashBytes = hash?.ToArray() ?? throw new ArgumentNullException(nameof(hash));
            Base64EncodedSalt = Convert.ToBase64String(SaltBytes);
            Base64EncodedHash = Convert.ToBase64String(HashBytes);
            Base64EncodedSaltedHash = Convert.ToBase64String(SaltBytes.Concat(HashBytes).ToArray());
            // Gives an uppercase hex string with no separators, used as the file name for
            // persisted tokens.
            HexadecimalHash = BitConverter.ToString(HashBytes).Replace("-", "");
        }

        /// <summary>
        /// The bytes of the salt used when hashing the actual entity.
        /// </summary>
        private byte[] SaltBytes { get; }

        /// <summary>
        /// The bytes of the salted hash itself.
        /// </summary>
        private byte[] HashBytes { get; }

        /// <summary>
        /// A hexadecimal <see cref="string"/> representation of the hash.
        /// </summary>
        public string HexadecimalHash { get; }
        
        /// <summary>
        /// A Base64 encoded version of the salted hash.
        /// </summary>
        public string Base64EncodedHash { get; }

        /// <summary>
        /// A Base64 encoded version of the salt.
        /// </summary>
        public string Base64EncodedSalt { get; }

        /// <summary>
        /// A Base64 encoded version of the salt + hash bytes. This is one possible way of persisting a <see cref="SaltedHash"/>.
        /// </summary>
        public string Base64EncodedSaltedHash { get; }

        /// <summary>
        /// Determines if this <see cref="SaltedHash"/>'s hash bytes would match if the <see cref="HashBytes"/> were recalculated with the given <paramref name="value"/> + this <see cref="SaltedHash"/>'s
        /// <see cref="SaltBytes"/>.
        /// </summary>
        /// <param name="value">The previously hashed value to determine if it matches this <see cref="SaltedHash"/>.</param>
        /// <returns>True if <see cref="HashBytes"/> will match if recalculated with the given <paramref name="value"/> and the current <see cref="SaltBytes"/>, false otherwise.</returns>
        public bool Matches(byte[] value)
        {
            // Recomputes SHA-256 over the salt followed by the value. With the 1024-byte salt and
            // a 64-byte token, 1088 bytes are hashed per check.
            return CalculateHash(SaltBytes, value).SequenceEqual(HashBytes);
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return Equals(obj as SaltedHash);
        }

        /// <inheritdoc />
        public bool Equals(SaltedHash other)
        {
            // The salt is part of equality, so two hashes of the same value with different salts
            // are not equal.
            return other != null &&
                   SaltBytes.SequenceEqual(other.SaltBytes) &&
                   HashBytes.SequenceEqual(other.HashBytes);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            var hashCode = 1794939456;
            hashCode = hashCode * -1521134295 + HashCode.GetHashCode(SaltBytes);
            hashCode = hashCode * -1521134295 + HashCode.GetHashCode(HashBytes);
            return hashCode;
        }

        /// <summary>
        /// Compares two hash codes for equality.
        /// </summary>
        /// <param name="left">The left side of the comparison.</param>
        /// <param name="right">The right side of the comparison.</param>
        /// <returns>True if all bytes in the hashes are equal, false otherwise.</returns>
        public static bool operator ==(SaltedHash left, SaltedHash right)
        {
            // The default comparer handles null on either side before calling Equals.
            return EqualityComparer<SaltedHash>.Default.Equals(left, right);
        }

        /// <summary>
        /// Compares two hash codes for non-equality.
        /// </summary>
        /// <param name="left">The left side of the comparison.</param>
        /// <param name="right">The right side of the comparison.</param>
        /// <returns>False if all bytes in the hashes are equal, true otherwise.</returns>
        public static bool operator !=(SaltedHash left, SaltedHash right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Calculates the hash of a block of data, given the specified salt.
        /// </summary>
        /// <param name="salt">The salt bytes.</param>
        /// <param name="value">The value to append + compute.</param>
        /// <returns>An array containing the <see cref="SHA256"/> value.</returns>
        private static byte[] CalculateHash(byte[] salt, byte[] value)
        {
            var hasher = SHA256.Create();
            // The salt comes first and the value second. Matches relies on this same order, so
            // changing it breaks verification of every stored hash.
            var data = new byte[salt.Length + value.Length];
            salt.CopyTo(data, 0);
            value.CopyTo(data, salt.Length);
            return hasher.ComputeHash(data);
        }

        /// <summary>
        /// Creates a new <see cref="SaltedHash"/> for the given value.
        /// </summary>
        /// <param name="rng">The <see cref="RandomNumberGenerator"/> to use when generating the salt.</param>
        /// <param name="value">The value to create the hash for.</param>
        /// <param name="saltLength">The length of the salt.</param>
        /// <returns>A new <see cref="SaltedHash"/> for the given value.</returns>
        public static SaltedHash Create(RandomNumberGenerator rng, byte[] value, int saltLength)
        {
            var salt = new byte[saltLength];
            rng.GetBytes(salt);
            return new SaltedHash(salt, CalculateHash(salt, value));
        }
    }
}
