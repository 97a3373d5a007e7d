using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace Solrato.Authentication
{
    /// <summary>
    /// Represents an implementation of a <see cref="ITokenPersistence"/> that persists data to the file system, so tokens are retained between process instances.
    /// </summary>
    public sealed class FileBasedTokenPersistence
        : ITokenPersistence
    {
        /// <summary>
        /// Instantiates a new <see cref="FileBasedTokenPersistence"/>.
        /// </summary>
        /// <param name="directory">The directory that tokens should be persisted to.</param>
        public FileBasedTokenPersistence(string directory)
        {
            PersistDirectory = Path.GetFullPath(directory ?? throw new ArgumentNullException(nameof(directory)));
            // The original path is created, not the resolved one. Both point to the same place
            // unless the working directory changes in between.
            Directory.CreateDirectory(directory);
        }

        /// <summary>
        /// The directory that tokens should be persisted to.
        /// </summary>
        private string PersistDirectory { get; }

        /// <inheritdoc />
        public Task DeleteToken(AuthenticationTokenInfo token)
        {
            var file = GetFileName(token);
            try
            {
                // Only IO failures are swallowed. A permission error is not an IOException and
                // will propagate.
                if (File.Exists(file))
                {
                    File.Delete(file);
                }
            }
            catch (IOException)
            {
                // disregard.
            }

            return Task.CompletedTask;
        }
        
        /// <inheritdoc />
#pragma warning disable 1998
        public async Task<IEnumerable<AuthenticationTokenInfo>> GetAllTokens(DateTimeOffset timestamp)
#pragma warning restore 1998
        {
            // The directory is created again in case it was removed after construction.
            Directory.CreateDirectory(PersistDirectory);

            var fileNames = Directory.GetFiles(PersistDirectory);

            var tokens = new List<AuthenticationTokenInfo>();
            foreach (var fileName in fileNames)
            {
                try
                {
                    // Unprotect throws CryptographicException rather than IOException for data
                    // this machine cannot decrypt, and that entry is skipped.
                    var token = TryDeserializeToken(File.ReadAllBytes(fileName));
                    if (token != null)
                    {
                        tokens.Add(token);
                    }
                    else
                    {
                        // Unreadable entries are deleted so that they are not parsed again on
                        // every load.
                        File.Delete(fileName);
                    }
                }
                catch (IOException)
                {
                    // disregard the IO failure - do not add the token to the set of removed tokens.
                }
                catch (CryptographicException)
                {
                    // disregard data that cannot be decrypted here - do not add the token.
                }
            }

            // Expired tokens are deleted from disk but still returned, so the caller must filter
            // them out.
            foreach (var token in tokens)
            {
                if (token.IsExpiredAt(timestamp))
                {
                    await DeleteToken(token);
                }
            }
           
            return tokens;
        }

        /// <inheritdoc />
        public Task PersistToken(AuthenticationTokenInfo claims)
        {
            File.WriteAllBytes(GetFileName(claims), SerializeToken(claims));
            return Task.CompletedTask;
        }

        /// <summary>
        /// Gets the file name that the token should be stored in, based on the <see cref="AuthenticationTokenInfo"/> that contains it.
        /// </summary>
        /// <param name="token">The <see cref="AuthenticationTokenInfo"/> to get the token file name for.</param>
        /// <returns>A path to a file representing the specified <paramref name="token"/>.</returns>
        private string GetFileName(AuthenticationTokenInfo token)
        {
            // The file name comes from the hash alone. Two infos with different salts give
            // different files, even for the same token.
            return Path.Combine(PersistDirectory, token.TokenHash.HexadecimalHash);
        }

        /// <summary>
        /// Serializes a <see cref="AuthenticationTokenInfo"/> to a string.
        /// </summary>
        /// <param name="claims">The token information to serialize.</param>
        /// <returns>A string containing the persisted token.</returns>
        private static byte[] SerializeToken(AuthenticationTokenInfo claims)
        {
            var newLine = Environment.NewLine;
            // This is a six-line layout: version, salt, hash, expiry, account, and claims joined
            // by "|||". A newline inside the account or a claim changes the line count, and the
            // entry is then rejected when read.
            var serializedToken = 1.ToString(CultureInfo.InvariantCulture) + newLine +
                                  claims.TokenHash.Base64EncodedSalt + newLine +
                                  claims.TokenHash.Base64EncodedHash + newLine +
                                  FormattableString.Invariant($"{claims.ExpiryTime}{newLine}") +
                                  claims.Account + Environment.NewLine +
                                  string.Join(
                                      "|||", claims.Claims);
            // LocalMachine scope lets any account on the same machine decrypt the data, but
            // another machine cannot.
            return ProtectedData.Protect(Encoding.UTF8.GetBytes(serializedToken), null, DataProtectionScope.LocalMachine);
        }

        /// <summary>
        /// Deserializes a serialized <see cref="AuthenticationTokenInfo"/> instance, or yields null if the specified token is malformed.
        /// </summary>
        /// <param name="data">The string containing the serialized token data.</param>
        /// <returns>The deserialized <see cref="AuthenticationTokenInfo"/>, or null if the token could not be deserialized. </returns>
        private static AuthenticationTokenInfo TryDeserializeToken(byte[] data)
        {
            // The text is split on the current platform newline, so a file written on a platform
            // with a different newline does not split into six parts.
            var tokenInformation = Encoding.UTF8.GetString(ProtectedData.Unprotect(data, null, DataProtectionScope.LocalMachine)).Split(new []{Environment.NewLine}, StringSplitOptions.None);
            if (tokenInformation.Length != 6)
            {
                return null;
            }

            try
            {
                // This field is for version information.
                int.Parse(tokenInformation[0], CultureInfo.InvariantCulture);

                var salt = Convert.FromBase64String(tokenInformation[1]);
                var tokenCheckHash = Convert.FromBase64String(tokenInformation[2]);
                var expiryTime = DateTimeOffset.Parse(tokenInformation[3], CultureInfo.InvariantCulture);
                var account = tokenInformation[4];
                // Empty entries are dropped, so an empty claim list comes back as an empty list.
                var claims = tokenInformation[5].Split(new[] {"|||"}, StringSplitOptions.RemoveEmptyEntries).ToList();
                // The result is a hash-only info, because the raw token is never written to disk.
                return new AuthenticationTokenInfo(new SaltedHash(salt, tokenCheckHash), expiryTime, account, claims);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Represents a serialized version of a token that is persisted to disk.
        /// </summary>
        private sealed class PersistentToken
        {
            /// <summary>
            /// Gets or sets the time when the token is no longer valid.
            /// </summary>
            public DateTimeOffset ValidUntil { get; set; }

            /// <summary>
            /// Gets or sets the account identifier associated with the token.
            /// </summary>
            public string AccountId { get; set; }

            /// <summary>
            /// Gets or sets the token represented by this <see cref="PersistentToken"/>.
            /// </summary>
            public string Token { get; set; }
        }
    }
}
