using System;
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Solrato.Time;

namespace Solrato.Authentication
{
    /// <summary>
    /// Represents an entity that allows a user of the server to be authenticated against an authentication provider.
    /// </summary>
    public sealed class Authenticator
    {
        /// <summary>
        /// Instantiates a new authenticator with the specified credential <see cref="ICredentialsValidator"/> and <see cref="RandomNumberGenerator"/>.
        /// </summary>
        /// <param name="credentialValidator">The <see cref="ICredentialsValidator"/> to use to verify credentials are accepted during authentication.</param>
        /// <param name="randomNumberGenerator">The <see cref="RandomNumberGenerator"/> to use when generating new authentication tokens.</param>
        /// <param name="timeSource">The <see cref="ITimeSource"/> used to figure out the current time.</param>
        /// <param name="tokenPersistence">The persistence for tokens.</param>
        /// <param name="tokenSize">The size of tokens vended out to vaild clients.</param>
        /// <param name="maxExpiryTimeAllowed">The maximum amount of time a token is valid for.</param>
        /// <param name="minimumExpiryTimeAllowed">The minumum amount of time a token is valid for.</param>
        /// <param name="allowedTokenLifetimeVariance">The percentage of the time that variation is allowed in token lifetimes to reduce cache misses.</param>
        /// <remarks>
        /// If <paramref name="tokenSize"/> is less than <c>64</c>, an <see cref="ArgumentException"/> is thrown.
        /// The <paramref name="allowedTokenLifetimeVariance"/> must be on the interval [0, 1].
        /// </remarks>
        public Authenticator(
            ICredentialsValidator credentialValidator,
            RandomNumberGenerator randomNumberGenerator,
            ITimeSource timeSource, 
            ITokenPersistence tokenPersistence, 
            int tokenSize, 
            TimeSpan maxExpiryTimeAllowed,
            TimeSpan minimumExpiryTimeAllowed,
            double allowedTokenLifetimeVariance)
        {
            // The check runs before the null checks, so a small size throws even when other
            // arguments are also invalid.
            if (tokenSize < 64)
            {
                throw new ArgumentException("To ensure security, please select a token size of at least 64 bytes");
            }

            CredentialValidator = credentialValidator ?? throw new ArgumentNullException(nameof(credentialValidator));
            RandomNumberGenerator = randomNumberGenerator ?? throw new ArgumentNullException(nameof(randomNumberGenerator));
            TimeSource = timeSource ?? throw new ArgumentNullException(nameof(timeSource));
            TokenPersistence = tokenPersistence ?? throw new ArgumentNullException(nameof(tokenPersistence));
            TokenSize = tokenSize;
            MaxLifetimeAllowed = maxExpiryTimeAllowed;
            MinimumExpiryTimeAllowed = minimumExpiryTimeAllowed;
            AllowedTokenLifetimeVariance = allowedTokenLifetimeVariance;
            TokensPerAccount = new ConcurrentDictionary<string, AccountTokenCollection>();
            AccountPerToken = new ConcurrentDictionary<AuthenticationToken, AccountTokenCollection>();
            // The ranges are checked after assignment, but any failure throws before the object is
            // returned.
            if (AllowedTokenLifetimeVariance < 0d || AllowedTokenLifetimeVariance > 1d)
            {
                throw new ArgumentException("The allowed token lifetime variance must be in the range [0, 1]", nameof(allowedTokenLifetimeVariance));
            }
            if (minimumExpiryTimeAllowed > maxExpiryTimeAllowed)
            {
                throw new ArgumentException("The minimum expiry time must be less than or equal to the maximum expiry time.");
            }

        }

        /// <summary>
        /// The <see cref="ICredentialsValidator"/> used to approve login attempts by account.
        /// </summary>
        private ICredentialsValidator CredentialValidator { get; }

        /// <summary>
        /// The size of tokens to put out to valid users.
        /// </summary>
        private int TokenSize { get; }

        /// <summary>
        /// The <see cref="RandomNumberGenerator"/> used to generate new tokens.
        /// </summary>
        private RandomNumberGenerator RandomNumberGenerator { get; }

        /// <summary>
        /// The maximum allowable lifetime of a token.
        /// </summary>
        private TimeSpan MaxLifetimeAllowed { get; }
        
        /// <summary>
        /// The minimum allowable lifetime of a token.
        /// </summary>
        private TimeSpan MinimumExpiryTimeAllowed { get; }
        
        /// <summary>
        /// The percentage of the token lifetime request that is considered variance, and can WITH VALIDITY be granted given an existing token with slightly less remaining lifetime than requested.
        /// </summary>
        private double AllowedTokenLifetimeVariance { get; }
        
        /// <summary>
        /// The <see cref="Time.ITimeSource"/> used to figure out the exact time was when a particular lifetime request is made.
        /// </summary>
        private ITimeSource TimeSource { get; }

        /// <summary>
        /// The persistence mechanism used when storing tokens.
        /// </summary>
        private ITokenPersistence TokenPersistence { get; }

        /// <summary>
        /// Tokens, separated by the account used to issue them.
        /// </summary>
        private ConcurrentDictionary<string, AccountTokenCollection> TokensPerAccount { get; }

        /// <summary>
        /// A lookup table of all known tokens to accounts.
        /// </summary>
        private ConcurrentDictionary<AuthenticationToken, AccountTokenCollection> AccountPerToken { get; }

        /// <summary>
        /// A lock around access to thee token data structures to allow modifications to be synchronized.
        /// </summary>
        private AsyncLeaseLock TokenLock { get; } = new AsyncLeaseLock();

        /// <summary>
        /// Attempts to authenticate the specified <paramref name="credentials"/> with this authenticator and returns a token for the authentication session.
        /// </summary>
        /// <param name="credentials">The <see cref="Credentials"/> to authenticate with.</param>
        /// <param name="requestedLifetime">The amount of time the account is requested by the adequete time for the authentication token to last.</param>
        /// <returns>A <see cref="Task{T}"/> representing an operation that will yield an <see cref="AuthenticationResult"/>, containing any <see cref="AuthenticationToken"/>(s) that were created for the operation.</returns>
        public async Task<AuthenticationResult> TryAuthenticateAndGetToken(Credentials credentials, TimeSpan requestedLifetime)
        {
            // Clamps to the maximum first, then to the minimum. Because the constructor ensures
            // minimum ≤ maximum, the result always lies within both bounds.
            if (requestedLifetime > MaxLifetimeAllowed)
            {
                requestedLifetime = MaxLifetimeAllowed;
            }
            if (requestedLifetime < MinimumExpiryTimeAllowed)
            {
                requestedLifetime = MinimumExpiryTimeAllowed;
            }
            
            // First, see if the credentials pass muster.
            var credentialResults = await CredentialValidator.AreValidCredentials(credentials);
            // Claims from a rejected validation are never stored.
            if (!credentialResults.CrendentialsAccepted)
            {
                // The credentials were rejected, so just return this and exit.
                return AuthenticationResult.AuthenticationFailed;
            }

            // Time to make a new token and return that. Lock around access to the collections to prevent simultaneous updates.
            using (await TokenLock.AquireAsync())
            {
                // Done inside the lock so that two concurrent logins for one account share a
                // single collection.
                var tokens = GetTokenCollectionForAccount(credentials.UserName);

                // Try to get an existing entry for this user for this token lifetime. We grant tokens on the basis of up to some % variation in requested lifetimes
                // to increase cache hit rates as if validator clients always ask for an infinitesimally different time requirement, we need to grant a new token each time them.
                // We'd much rather have the clients ask for a few of minutes more remaining lifetime than is required than each request invoke the entire login process again.
                var currentTime = TimeSource.SampleCurrentTime();
                // The requested lifetime is scaled by the variance factor. For example, a request
                // of 3600 s with variance 0.9 reuses any token that has at least 3240 s left.
                if (!tokens.TryGetValidToken(currentTime, requestedLifetime, out var token))
                {
                    // Create a new token.
                    token = new AuthenticationTokenInfo(CreateNewToken(currentTime + requestedLifetime), credentials.UserName, credentialResults.ValidClaims);
                    // The token is persisted before it is added in memory. If persisting throws,
                    // no in-memory entry exists for it.
                    await TokenPersistence.PersistToken(token);
                    // This calls the two-argument overload directly, because the single-argument
                    // overload takes TokenLock again and would wait forever on the held lease.
                    await AddNewToken(tokens, token);
                }

                // Make sure the usage token is not null, we want the actual token so that the user may authenticate with the token.
                return new AuthenticationResult(token.ActualToken);
            }
        }

        /// <summary>
        /// Removes the specified <see cref="AuthenticationToken"/> from the collection of valid, known tokens. Subsequent attempts to use the token will fail.
        /// </summary>
        /// <param name="token">The <see cref="AuthenticationToken"/> to invalidate.</param>
        /// <returns>A <see cref="Task{T}"/> representing an operation which will yield true if the token was removed, false otherwise.</returns>
        public async Task<bool> RevokeToken(AuthenticationToken token)
        {
            using (await TokenLock.AquireAsync())
            {
                if (!TryGetTokenCollectionForToken(token, out var tokens))
                {
                    // The token doesn't exist in our authentication collections, ergo it's not a valid token to remove.
                    return false;
                }

                // The info is fetched before removal because persistence deletes by its hash, and
                // after removal it can no longer be resolved.
                tokens.TryGetTokenInfo(token, out var info);
                var tokenRemoved = await tokens.RemoveToken(token);
                // The fast-lookup entry is dropped even when the removal failed, so the next
                // lookup falls back to a full scan.
                AccountPerToken.TryRemove(token, out _);
                // Empty collections are dropped so that revoked accounts do not accumulate.
                if (!tokens.HasTokens)
                {
                    TokensPerAccount.TryRemove(tokens.AccountId, out _);
                }

                if (tokenRemoved)
                {
                    await TokenPersistence.DeleteToken(info);
                }

                return tokenRemoved;
            }
        }

        /// <summary>
        /// Gets a <see cref="Task{T}"/> which will asynchronously check the lookup table to determine what <see cref="AuthenticationTokenInfo"/> instances are associated with the specified
        /// <paramref name="token"/>.
        /// </summary>
        /// <param name="token">The token to lookup the <see cref="AuthenticationTokenInfo"/> for.</param>
        /// <returns>A <see cref="Task{T}"/> which will perform the asynchronous operation, eventually returning the <see cref="AuthenticationTokenInfo"/> if the token exists </returns>
        public async Task<AuthenticationTokenInfo> TryGetTokenInfo(AuthenticationToken token)
        {
            using (await TokenLock.AquireAsync())
            {
                return TryGetClaims(token);
            }
        }

        /// <summary>
        /// Gets a <see cref="Task{T}"/> which will asynchronously check the lookup table to determine if a given <see cref="AuthenticationToken"/> is known and not expired
        /// and if so, will return true. Otherwise this will return false.
        /// </summary>
        /// <param name="token">The <see cref="AuthenticationToken"/> that should be checked for validity status.</param>
        /// <returns>A <see cref="Task{T}"/> which will, if this token is known and not expired, return true. Otherwise it will return false.</returns>
        public async Task<bool> TokenIsValid(AuthenticationToken token)
        {
            using (await TokenLock.AquireAsync())
            {
                // Make sure the token is known and not expired.
                return !(TryGetClaims(token)?.IsExpiredAt(TimeSource.SampleCurrentTime())) ?? false;
            }
        }

        /// <summary>
        /// Gets the account associated with a specified <see cref="AuthenticationToken"/>.
        /// </summary>
        /// <param name="token">The token to get the associated account for.</param>
        /// <returns>The account associated with the <paramref name="token"/>, or null if the token is unknown.</returns>
        public async Task<string> TryGetAccountForToken(AuthenticationToken token)
        {
            using (await TokenLock.AquireAsync())
            {
                // An unknown token returns null rather than throwing.
                return TryGetTokenCollectionForToken(token, out var tokens) ? tokens.AccountId : null;
            }
        }

        /// <summary>
        /// Constructs and loads a persisted set of tokens into an <see cref="Authenticator"/> instance asynchronously.
        /// </summary>
        /// <param name="credentialValidator">The <see cref="ICredentialsValidator"/> to use to verify credentials are accepted during authentication.</param>
        /// <param name="randomNumberGenerator">The <see cref="RandomNumberGenerator"/> to use when generating new authentication tokens.</param>
        /// <param name="timeSource">The <see cref="ITimeSource"/> to use to figure out exactly what the current time is.</param>
        /// <param name="tokenPersistence">The mechanism by which tokens are persisted and stored.</param>
        /// <param name="tokenSize">The size of tokens to put out to valid users.</param>
        /// <param name="maxExpiryTimeAllowed">The maximum amount of time a token is valid for.</param>
        /// <param name="minimumExpiryTimeAllowed">The minumum amount of time a token is valid for.</param>
        /// <param name="allowedTokenLifetimeVariance">The percentage of the time that variation is allowed in token lifetimes to reduce cache misses.</param>
        /// <returns>A <see cref="Authenticator"/> instance containing all the persisted tokens.</returns>
        public static async Task<Authenticator> CreateAndLoadPersistedTokens(
            ICredentialsValidator credentialValidator,
            RandomNumberGenerator randomNumberGenerator,
            ITimeSource timeSource,
            ITokenPersistence tokenPersistence,
            int tokenSize,
            TimeSpan maxExpiryTimeAllowed,
            TimeSpan minimumExpiryTimeAllowed,
            double allowedTokenLifetimeVariance)
        {
            var authenticator = new Authenticator(credentialValidator, randomNumberGenerator, timeSource, tokenPersistence, tokenSize, maxExpiryTimeAllowed, minimumExpiryTimeAllowed, allowedTokenLifetimeVariance);

            // Load all persisted tokens into the authenticator
            foreach (var token in await tokenPersistence.GetAllTokens(timeSource.SampleCurrentTime()))
            {
                // Loaded infos carry no token bytes, so they go into the account collections but
                // not into AccountPerToken until a client presents the token.
                await authenticator.AddNewToken(token);
            }

            return authenticator;
        }

        /// <summary>
        /// Tries to find the claims for a known token, or returns null if the claims are not known for that token.
        /// </summary>
        /// <param name="token">The <see cref="AuthenticationToken"/> to lookup the claims for.</param>
        /// <returns>The <see cref="AuthenticationTokenInfo"/> representing the claims for that token, or null if they are not known.</returns>
        private AuthenticationTokenInfo TryGetClaims(AuthenticationToken token)
        {
            if (TryGetTokenCollectionForToken(token, out var collection))
            {
                if (!collection.TryGetTokenInfo(token, out var info))
                {
                    return null;
                }

                return info;
            }

            return null;
        }

        /// <summary>
        /// Attempts to get the <see cref="AccountTokenCollection"/> that a specific <see cref="AuthenticationToken"/> is found within.
        /// </summary>
        /// <param name="token">The token to locate the account or tokens of.</param>
        /// <param name="tokens">The <see cref="AccountTokenCollection"/> that the <paramref name="token"/> was found within.</param>
        /// <returns>True if the the token is known, false otherwise.</returns>
        private bool TryGetTokenCollectionForToken(AuthenticationToken token, out AccountTokenCollection tokens)
        {
            // If we know the account for this token, we can find it very quickly
            if (AccountPerToken.TryGetValue(token, out tokens))
            {
                return true;
            }

            // If we don't know the account for the token, see if it exists in any of the accounts and 
            // return that account's collection.
            foreach (var accountToken in TokensPerAccount.Values)
            {
                if (accountToken.TryGetTokenInfo(token, out _))
                {
                    // GetOrAdd keeps whichever collection was cached first if another lookup races
                    // this one.
                    tokens = AccountPerToken.GetOrAdd(token, accountToken);
                    return true;
                }
            }

            tokens = null;
            return false;
        }

        /// <summary>
        /// Adds a new token to this server for access.
        /// </summary>
        /// <param name="token">The <see cref="AuthenticationTokenInfo"/> representing the owner of the token, and the token's claims.</param>
        /// <returns>>A <see cref="Task{T}"/> which will add the token asynchronously.</returns>
        private async Task AddNewToken(AuthenticationTokenInfo token)
        {
            // Takes TokenLock itself, so it must not be called while that lock is already held.
            using (await TokenLock.AquireAsync())
            {
                var tokens = GetTokenCollectionForAccount(token.Account);
                await AddNewToken(tokens, token);
            }
        }

        /// <summary>
        /// Gets the <see cref="AccountTokenCollection"/> of tokens for a specifc account, or adds it if it doesn't already exist.
        /// </summary>
        /// <param name="account">The account the get the collection of tokens for.</param>
        /// <returns>The <see cref="AccountTokenCollection"/> tokens for the account.</returns>
        private AccountTokenCollection GetTokenCollectionForAccount(string account)
        {
            // AddOrUpdate with a keep-existing delegate returns the collection already present if
            // one was added in between, so both callers share it.
            if (!TokensPerAccount.TryGetValue(account, out var tokens))
            {
                tokens = new AccountTokenCollection(account, AllowedTokenLifetimeVariance);
                tokens = TokensPerAccount.AddOrUpdate(account, tokens, (_, a) => a);
            }

            return tokens;
        }

        /// <summary>
        /// Adds the specified token to the collection of tokens for an account.
        /// </summary>
        /// <param name="tokens">The tokens to add the token to.</param>
        /// <param name="token">The token to add to the set of tokens for the accoutn.</param>
        /// <returns>A <see cref="Task"/> that will update the account with the specified token asynchronously.</returns>
        private async Task AddNewToken(AccountTokenCollection tokens, AuthenticationTokenInfo token)
        {
            await tokens.AddToken(token);
            if (token.HasToken)
            {
                // Hash-only infos are skipped because their empty ActualToken would become a
                // shared key for all of them.
                AccountPerToken.TryAdd(token.ActualToken, tokens); // Only add it once, even if we have more than one claim that has the identical token
            }
            // Re-adds the collection in case a revoke removed it for being empty while the
            // reference was held.
            TokensPerAccount.TryAdd(token.Account, tokens); // Only add it once, even if we have more than one claim that has the identical token
            // The constructed object is only kept alive until this statement completes.
            GC.KeepAlive(new TokenLifetime(token.ActualToken, TimeSource, this));
        }

        /// <summary>
        /// Creates a new authentication token that will be valid until the specified UTC time.
        /// </summary>
        /// <param name="validUntil">The time until which the token is valid.</param>
        /// <returns>The newly created <see cref="AuthenticationToken"/>.</returns>
        private AuthenticationToken CreateNewToken(DateTimeOffset validUntil)
        {
            var token = new byte[TokenSize];
            // Token bytes come only from the injected generator, and the size is at least 64
            // bytes.
            RandomNumberGenerator.GetBytes(token);
            return new AuthenticationToken(token, validUntil);
        }
    }
}
