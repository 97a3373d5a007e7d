using System;

namespace Solrato.Authentication
{
    /// <summary>
    /// Provides a hashcode combiner until later versions of .NET Standard are available.
    /// </summary>
    internal static class HashCode
    {
        /// <summary>
        /// Gets a hashcode for a byte sequence.
        /// </summary>
        /// <param name="bytes">The bytes to hash up.</param>
        /// <returns>A <see cref="int"/> representing the hash of the specified bytes.</returns>
        public static int GetHashCode(byte[] bytes)
        {
            var hashCode = 1794939456;
            for (var i = 0; i < bytes.Length; i++)
            {
                // Overflow wraps silently in the default unchecked context. An empty array returns
                // the seed unchanged.
                hashCode = hashCode * -1521134295 + bytes[i];
            }
            return hashCode;
        }
    }
}
