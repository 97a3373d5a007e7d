using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Solrato.Automation.Api;
using Solrato.Automation.Api.Plugin.Assay;
using Solrato.Insight.Api.Current.Assay;
using Solrato.Insight.Api.Current.Evaluation;
using Solrato.Insight.Api.Current.Observability;
using Solrato.Insight.Server.ApiPlugin;
using Solrato.Insight.Server.ApiPlugin.Evaluation;
using Solrato.Insight.Server.ApiPlugin.Observability;
using Solrato.Insight.Server.HttpPlugin;
using Xunit;

namespace Solrato.Tests.HttpPlugin
{
    /// <summary>
    /// Starts the HTTP protocol as the server does (configuration file, Initialize) on a free loopback
    /// port, and sends requests through its OWIN middleware chain to its Web API controllers.
    /// </summary>
    public sealed class InsightServerHttpProtocolTests : IClassFixture<InsightServerHttpProtocolTests.Server>
    {
        /// <summary>
        /// IClassFixture gives this class one Server, started once and disposed after its last
        /// test.
        /// </summary>
        private readonly Server _server;

        public InsightServerHttpProtocolTests(Server server)
        {
            _server = server;
        }

        [Fact]
        public void ConfigurationFileWithVersionLineOnly_GivesTheCallersDefault()
        {
            var path = Path.Combine(Path.GetTempPath(), "solrato-http-" + Guid.NewGuid().ToString("N") + ".cfg");
            try
            {
                // Only the version line is written, so the file has no configuration values after
                // it.
                File.WriteAllText(path, "1" + Environment.NewLine);
                var fallback = new HttpProtocolConfiguration(new Uri("https://localhost:50123"), Path.GetTempPath());

                var result = HttpProtocolConfiguration.TryReadFromFile(path, out var configuration, fallback);

                Assert.Equal(HttpProtocolConfiguration.ConfigurationFileReadResult.FormatError, result);
                // On FormatError the out value is the same fallback instance passed in.
                Assert.Same(fallback, configuration);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public async Task Root_AnswersWithWelcomePage()
        {
            var response = await _server.Client.GetAsync("");

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            // The welcome page must be served as HTML, not JSON.
            Assert.Equal("text/html", response.Content.Headers.ContentType.MediaType);
            Assert.Contains("A Solrato Insight API Server is running here.", await response.Content.ReadAsStringAsync());
        }

        /// <summary>
        /// GetToken needs no token; without Windows sign-in the credentials cannot be checked, and the
        /// endpoint answers with a refusal carrying the empty null token.
        /// </summary>
        [Fact]
        public async Task GetToken_WithoutWindowsSignIn_IsRefused()
        {
            var response = await _server.Client.PostAsync("v1/Authenticate/GetToken",
                new StringContent("{\"UserName\":\"DOMAIN\\\\alice\",\"Password\":\"secret\",\"RequestedMinimumLifetime\":\"01:00:00\"}",
                    Encoding.UTF8, "application/json"));

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            var body = JObject.Parse(await response.Content.ReadAsStringAsync());
            Assert.False((bool)body["CredentialsWereAccepted"]);
            // The refused token serializes as an empty string.
            Assert.Equal("", (string)body["Token"]);
        }

        /// <summary>
        /// Endpoints guarded by a claim refuse requests without a token or with a token the authenticator does not know.
        /// </summary>
        [Theory]
        [InlineData("v1/Results/Evaluation", null)]
        [InlineData("v1/AssayManagement/SearchAssayItem", "Basic dXNlcjpBQUFB")]
        [InlineData("v1/Observability/Heartbeat", "Basic AAAA")]
        public async Task ClaimGuardedEndpoint_WithoutValidToken_IsUnauthorized(string path, string authorization)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, path) { Content = new StringContent("{}", Encoding.UTF8, "application/json") };
            // TryAddWithoutValidation sends the value exactly as given; each theory row uses a
            // value no token was ever issued for.
            if (authorization != null)
            {
                request.Headers.TryAddWithoutValidation("Authorization", authorization);
            }

            var response = await _server.Client.SendAsync(request);

            Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
        }

        public sealed class Server : IDisposable
        {
            private readonly string _folder = Path.Combine(Path.GetTempPath(), "solrato-http-" + Guid.NewGuid().ToString("N"));
            private readonly InsightServerHttpProtocol _protocol = new InsightServerHttpProtocol();

            public Server()
            {
                var port = TestHelpers.FreePort();
                var uri = new Uri($"http://127.0.0.1:{port}/");

                var configurationFolder = Path.Combine(_folder, "Protocols", "Http");
                Directory.CreateDirectory(configurationFolder);
                File.WriteAllText(Path.Combine(configurationFolder, InsightServerHttpProtocol.ConfigurationFileName),
                    new HttpProtocolConfiguration(uri, _folder).GetPersistenceString());
                // Every invoker in the fakes is null, so these tests only reach routes that answer
                // before an invoker is used.
                _protocol.Initialize(new Evaluation(), new Observability(),
                    new ServerProtocolParameters(null, _folder, new Logger(), TimeSpan.FromHours(1), AvailableEndpoints.Functional));
                Client = new HttpClient { BaseAddress = uri, Timeout = TimeSpan.FromSeconds(30) };
            }

            public HttpClient Client { get; }

            public void Dispose()
            {
                Client.Dispose();
                _protocol.Dispose();
                // No evaluation logs are opened here, so the folder is deleted without catching
                // IOException.
                Directory.Delete(_folder, true);
            }
        }

        /// <summary>
        /// A single object serves as the evaluation, assay manager and security, returning itself
        /// for the latter two.
        /// </summary>
        private sealed class Evaluation : ISolratoEvaluation, ISolratoAssayManager, ISolratoSecurity
        {
            public IFunctionInvocator<GetEvaluationDataRequest, GetEvaluationDataResponse> GetEvaluationData => null;
            public IFunctionInvocator<GetRunDataRequest, GetRunDataResponse> GetRunData => null;
            public ISolratoAssayManager AssayManager => this;
            public ISolratoSecurity Security => this;
            public IFunctionInvocator<AssaySearchRequest, AssaySearchResponse> SearchAssay => null;
            public IFunctionInvocator<AssayTreeSearchRequest, AssayTreeSearchResponse> SearchAssayTree => null;
            public bool TestConnection(ILogger logger) => true;
            /// <summary>
            /// Any user name and password get the same single role.
            /// </summary>
            public System.Collections.Generic.IEnumerable<string> GetRoles(string username, string password) => new[] { "SolratoAPIClient" };
        }

        private sealed class Observability : IApiObservabilityManager
        {
            public IFunctionInvocator<ObservabilityRequest, LogFilesResponse> GetLogFilesContent => null;
            public IFunctionInvocator<ObservabilityRequest, HeartbeatResponse> GetHeartbeat => null;
        }

        private sealed class Logger : ILogger
        {
            /// <summary>
            /// Every level is enabled and every message is dropped.
            /// </summary>
            public bool IsLevelEnabled(LogLevel level) => true;
            public void Log(string message, LogLevel level = LogLevel.Info) { }
        }
    }
}
