using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Solrato.Authentication
{
    /// <summary>
    /// Represents an implementation of a <see cref="ITokenPersistence"/> that keeps tokens in memory only.
    /// </summary>
    public sealed class InMemoryTokenPersistence
        : ITokenPersistence
    {
        /// <inheritdoc />
#pragma warning disable 1998
        public async Task<IEnumerable<AuthenticationTokenInfo>> GetAllTokens(DateTimeOffset timestamp)
        {
            // Expired entries are filtered out on read but stay in the dictionary.
            return await Task.FromResult(Tokens.Values.Where(t => !t.IsExpiredAt(timestamp)).ToList());
        }
#pragma warning restore 1998

        /// <inheritdoc />
        public Task PersistToken(AuthenticationTokenInfo token)
        {
            // Keyed by the salted hash, so writing the same info again replaces it rather than
            // adding a duplicate.
            Tokens[token] = token;
            return Task.CompletedTask;
        }

        /// <inheritdoc />
        public Task DeleteToken(AuthenticationTokenInfo token)
        {
            Tokens.TryRemove(token, out _);
            return Task.CompletedTask;
        }

        /// <summary>
        /// The tokens managed by this <see cref="InMemoryTokenPersistence"/> instance.
        /// </summary>
        private ConcurrentDictionary<AuthenticationTokenInfo, AuthenticationTokenInfo> Tokens { get; } = new ConcurrentDictionary<AuthenticationTokenInfo, AuthenticationTokenInfo>();
    }
}
