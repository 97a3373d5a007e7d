using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Solrato.Time;

namespace Solrato.Authentication
{
    /// <summary>
    /// A collection of tokens created for a specific account.
    /// </summary>
    internal sealed class AccountTokenCollection
    {
        /// <summary>
        /// Instantiates a new <see cref="AccountTokenCollection"/> object.
        /// </summary>
        /// <param name="accountId">The name of the account the collection is associated with.</param>
        /// <param name="cacheAllowanceFactor">The factor in the range [0, 1] by which available tokens are gibven. A larger value means more tokens are permitted.</param>
        public AccountTokenCollection(string accountId, double cacheAllowanceFactor)
        {
            // Null is rejected here, so every collection has an account name that can later be
            // used to remove it from the per-account lookup.
            AccountId = accountId ?? throw new System.ArgumentNullException(nameof(accountId));
            CacheAllowanceFactor = cacheAllowanceFactor;
            // The factor is stored before the range check, but an out-of-range value still throws
            // before the constructor returns, so no object escapes with it.
            if (cacheAllowanceFactor < 0 || cacheAllowanceFactor > 1)
            {
                throw new System.ArgumentException("The cache allowance factor must be in the range [0, 1]", nameof(cacheAllowanceFactor));
            }
        }

        /// <summary>
        /// The <see cref="string"/> identifying the account this collection is associated with.
        /// </summary>
        public string AccountId { get; }

        /// <summary>
        /// Gets a value indicating if this collection has any tokens.
        /// </summary>
        public bool HasTokens => Tokens.Count > 0;

        /// <summary>
        /// The factor (in the range [0, 1]) by which new tokens are given out based on the amount of time left in a token that already exists.
        /// </summary>
        private double CacheAllowanceFactor { get; }

        /// <summary>
        /// Trys to get a token with at least the specified <paramref name="validTime"/> remaining.
        /// </summary>
        /// <param name="currentTime">The current time.</param>
        /// <param name="validTime">The amount of time that the token must still be valid for.</param>
        /// <param name="token">The token to return.</param>
        /// <returns>True if a token was found with at least the specified time left, false otherwise.</returns>
        public bool TryGetValidToken(System.DateTimeOffset currentTime, System.TimeSpan validTime, out AuthenticationTokenInfo token)
        {
            // We give out tokens even if they don't have the exact amound of time specified. This allows existing tokens to be reused even if the full amount of time
            // is not left on the token. We grant a specific number of seconds per specified second (determined by the "cache allowance factor") if the time is close, above that value, we issue a new token.
            validTime = System.TimeSpan.FromSeconds(validTime.TotalSeconds * CacheAllowanceFactor);
            // The first token with enough time is returned, not the one with the most time left,
            // so which token gets reused depends on dictionary enumeration order.
            foreach (var storedToken in Tokens)
            {
                // Entries loaded from persistence have no token bytes and are skipped, because a
                // hash alone cannot be handed back to a caller.
                if (storedToken.Key.HasToken && storedToken.Key.RemainingTimeAt(currentTime) >= validTime)
                {
                    token = storedToken.Key;
                    return true;
                }
            }

            token = null;
            return false;
        }

        /// <summary>
        /// Trys to get information about a specific token.
        /// </summary>
        /// <param name="token">The token to get the information for.</param>
        /// <param name="tokenInfo">Receives the claims of the represented by the <paramref name="token"/>, or null if no claims are known.</param>
        /// <returns>True if the token is at least found within the Account token collection, false otherwise.</returns>
        public bool TryGetTokenInfo(AuthenticationToken token, out AuthenticationTokenInfo tokenInfo)
        {
            // The cache is checked first. On a miss every stored hash is recomputed against the
            // presented bytes, which costs one SHA-256 over the salt plus the token per stored
            // token.
            while (!TokenToClaims.TryGetValue(token, out tokenInfo))
            {
                var tokenBytes = token.GetBytes().ToArray();
                var hashNotFound = false;
                foreach (var claims in Tokens)
                {
                    // The match is by salted hash only, so a token loaded from disk without its
                    // bytes can still be found when a client presents it.
                    if (claims.Key.TokenHash.Matches(tokenBytes))
                    {
                        // There are scenarios where we would try to pre-add the token, but can't. 
                        // If this occurs, it means another lookup to the dictionary was made, returning the same value that is now here.
                        // We ignore it as the addition would fail, so we don't care about the returned value at this point. 
                        if (TokenToClaims.TryAdd(token, claims.Key))
                        {
                            // Only the thread whose add succeeds returns from inside the scan.
                            tokenInfo = claims.Key;
                            return true;
                        }
                        
                        // The flag is true when a matching hash was found but another thread
                        // cached it first. The loop then retries the dictionary lookup instead of
                        // reporting the token as unknown.
                        hashNotFound = true;
                        break;
                    }
                }

                // No stored hash matched, so the token is unknown to this account.
                if (!hashNotFound)
                {
                    tokenInfo = null;
                    return false;
                }
            }

            // We found it in the TokenToClaims lookup based on the initial search, so we're done here.
            return true;
        }

        /// <summary>
        /// Adds a new token into the collection.
        /// </summary>
        /// <param name="token">The token information to add.</param>
        /// <returns>True if the token was added, false otherwise.</returns>
        public async Task<bool> AddToken(AuthenticationTokenInfo token)
        {
            // Adds are serialized per account. Two infos for the same token compare equal by
            // salted hash, so only the first is kept.
            using (await LeaseLock.AquireAsync())
            {
                return Tokens.TryAdd(token, token);
            }
        }

        /// <summary>
        /// Removes a token from this collection of tokens.
        /// </summary>
        /// <param name="token">The token to remove from the collection.</param>
        /// <returns>True if the token was removed (and thus was valid), false if the specified token is unknown.</returns>
        public async Task<bool> RemoveToken(AuthenticationToken token)
        {
            using (await LeaseLock.AquireAsync())
            {
                // The info must be resolved first because the set is keyed by info, not by raw
                // token. The cached entry in TokenToClaims is removed as well.
                if (!TryGetTokenInfo(token, out var info) || !Tokens.TryRemove(info, out _))
                {
                    return false;
                }

                TokenToClaims.TryRemove(token, out _);
                return true;
            }
        }

        /// <summary>
        /// A lock used to ensure two different operations will not attempt to add the same token simultaneously.
        /// </summary>
        private AsyncLeaseLock LeaseLock { get; } = new AsyncLeaseLock();

        /// <summary>
        /// The set of tokens that exist.
        /// </summary>
        private ConcurrentDictionary<AuthenticationTokenInfo, AuthenticationTokenInfo> Tokens { get; } = new ConcurrentDictionary<AuthenticationTokenInfo, AuthenticationTokenInfo>();

        /// <summary>
        /// A lookup of tokens to claims.
        /// </summary>
        private ConcurrentDictionary<AuthenticationToken, AuthenticationTokenInfo> TokenToClaims { get; } = new ConcurrentDictionary<AuthenticationToken, AuthenticationTokenInfo>();
    }
}
