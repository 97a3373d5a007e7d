/*
 * Every test creates an Authenticator through the same factory. It gets one user, alice, with the
 * Read and Write claims, a clock the test sets by hand, and this instance's token directory. xUnit
 * creates a new class instance for each test, so each test gets its own directory, which Dispose
 * deletes. Moving _time.CurrentTime checks expiry and reuse of tokens. A restart is simulated by
 * creating a second Authenticator over the same directory, which loads the tokens persisted by the
 * first.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Solrato.Authentication;
using Solrato.Time;
using Xunit;

namespace Solrato.Tests.Authentication
{
    /// <summary>
    /// The token the server's GetToken endpoint issues and its handler checks, through Authenticator
    /// set up as InsightServerHttpProtocol does (128-byte tokens, file persistence, 0.75 variance).
    /// </summary>
    public sealed class AuthenticatorTests : IDisposable
    {
        /// <summary>
        /// The maximum lifetime: a longer request is cut down to it.
        /// </summary>
        static readonly TimeSpan MaxLifetime = TimeSpan.FromHours(1);

        /// <summary>
        /// The GUID suffix gives each test instance a directory of its own.
        /// </summary>
        readonly string _directory = Path.Combine(Path.GetTempPath(), "solrato-tokens-" + Guid.NewGuid().ToString("N"));
        readonly SettableTimeSource _time = new SettableTimeSource(new DateTimeOffset(2024, 1, 1, 12, 0, 0, TimeSpan.Zero));

        public void Dispose()
        {
            if (Directory.Exists(_directory))
            {
                Directory.Delete(_directory, true);
            }
        }

        static ICredentialsValidator Validator() =>
            new StaticCredentialsValidator(new[] { (new Credentials("alice", "secret"), (System.Collections.Generic.IEnumerable<string>)new[] { "Read", "Write" }) });

        Task<Authenticator> CreateAuthenticator() =>
            Authenticator.CreateAndLoadPersistedTokens(Validator(), RandomNumberGenerator.Create(), _time,
                new FileBasedTokenPersistence(_directory), 128, MaxLifetime, TimeSpan.FromSeconds(5), 0.75);

        [Fact]
        public async Task ValidCredentials_GetTokenThatIsValidWithAccountAndClaims()
        {
            var authenticator = await CreateAuthenticator();

            var result = await authenticator.TryAuthenticateAndGetToken(new Credentials("alice", "secret"), TimeSpan.FromHours(10));

            Assert.True(result.AuthenticationSuccessful);
            Assert.Equal(128, result.Token.GetBytes().Count);
            // Ten hours were requested, but the expiry is the current time plus one hour.
            Assert.Equal(_time.CurrentTime + MaxLifetime, result.Token.ExpiryTime);
            Assert.True(await authenticator.TokenIsValid(result.Token));
            var info = await authenticator.TryGetTokenInfo(result.Token);
            Assert.Equal("alice", info.Account);
            Assert.Equal(new[] { "Read", "Write" }, info.Claims);
        }

        /// <summary>
        /// A wrong password and an unknown user are refused in the same way: the null token is
        /// returned, it is not valid, and no file is written.
        /// </summary>
        [Theory]
        [InlineData("alice", "wrong")]
        [InlineData("bob", "secret")]
        public async Task WrongCredentials_AreRefusedWithNullToken(string user, string password)
        {
            var authenticator = await CreateAuthenticator();

            var result = await authenticator.TryAuthenticateAndGetToken(new Credentials(user, password), MaxLifetime);

            Assert.False(result.AuthenticationSuccessful);
            Assert.Equal(AuthenticationToken.NullToken, result.Token);
            Assert.False(await authenticator.TokenIsValid(result.Token));
            Assert.Empty(Directory.GetFiles(_directory));
        }

        [Fact]
        public async Task Token_ExpiresAfterItsLifetime()
        {
            var authenticator = await CreateAuthenticator();
            var token = (await authenticator.TryAuthenticateAndGetToken(new Credentials("alice", "secret"), TimeSpan.FromMinutes(10))).Token;

            // One second before its 10-minute lifetime ends the token is still valid. At the exact
            // expiry instant it is not.
            _time.CurrentTime += TimeSpan.FromMinutes(10) - TimeSpan.FromSeconds(1);
            Assert.True(await authenticator.TokenIsValid(token));

            _time.CurrentTime += TimeSpan.FromSeconds(1);
            Assert.False(await authenticator.TokenIsValid(token));
        }

        /// <summary>
        /// After 5 minutes, 35 of the 40 minutes remain, which is at least 0.75 × 40 = 30, so the
        /// same token comes back.
        /// </summary>
        [Fact]
        public async Task SecondRequest_ReusesTokenOnlyWhileEnoughLifetimeRemains()
        {
            var authenticator = await CreateAuthenticator();
            var credentials = new Credentials("alice", "secret");
            var first = (await authenticator.TryAuthenticateAndGetToken(credentials, TimeSpan.FromMinutes(40))).Token;

            _time.CurrentTime += TimeSpan.FromMinutes(5);
            Assert.Equal(first, (await authenticator.TryAuthenticateAndGetToken(credentials, TimeSpan.FromMinutes(40))).Token);

            // 20 minutes left is below 0.75 of the 40 requested: a new token is issued.
            _time.CurrentTime += TimeSpan.FromMinutes(15);
            Assert.NotEqual(first, (await authenticator.TryAuthenticateAndGetToken(credentials, TimeSpan.FromMinutes(40))).Token);
        }

        /// <summary>
        /// At 20 minutes only 20 remain, below 30, so a second token is issued. Revoking the first
        /// leaves the second valid, so revocation applies to one token, not to the whole account.
        /// </summary>
        [Fact]
        public async Task RevokedToken_IsInvalidWhileAccountKeepsAnotherToken()
        {
            var authenticator = await CreateAuthenticator();
            var credentials = new Credentials("alice", "secret");
            var first = (await authenticator.TryAuthenticateAndGetToken(credentials, TimeSpan.FromMinutes(40))).Token;
            _time.CurrentTime += TimeSpan.FromMinutes(20);
            var second = (await authenticator.TryAuthenticateAndGetToken(credentials, TimeSpan.FromMinutes(40))).Token;

            Assert.True(await authenticator.RevokeToken(first));

            Assert.False(await authenticator.TokenIsValid(first));
            Assert.True(await authenticator.TokenIsValid(second));
        }

        [Fact]
        public async Task UndecryptableFile_DoesNotStopLoadingOtherTokens()
        {
            var token = (await (await CreateAuthenticator()).TryAuthenticateAndGetToken(new Credentials("alice", "secret"), MaxLifetime)).Token;
            // An eight-byte file in the token directory cannot be read as a token, but loading the
            // real token must still succeed.
            File.WriteAllBytes(Path.Combine(_directory, "truncated"), new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 });

            var restarted = await CreateAuthenticator();

            Assert.True(await restarted.TokenIsValid(token));
        }

        [Fact]
        public async Task PersistedToken_StaysValidAfterRestartUntilRevoked()
        {
            var token = (await (await CreateAuthenticator()).TryAuthenticateAndGetToken(new Credentials("alice", "secret"), MaxLifetime)).Token;

            var restarted = await CreateAuthenticator();

            Assert.True(await restarted.TokenIsValid(token));
            Assert.Equal("alice", await restarted.TryGetAccountForToken(token));
            Assert.True(await restarted.RevokeToken(token));
            Assert.False(await restarted.TokenIsValid(token));
            // Revoking also deletes the persisted file, which leaves the directory empty.
            Assert.Empty(Directory.GetFiles(_directory));
        }
    }
}
