using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Solrato.Automation.Api;
using Solrato.Insight.Api.Current.Assay;
using Solrato.Insight.Api.Current.Evaluation;
using Solrato.Insight.Api.Current.Observability;
using Solrato.Insight.Server;
using Solrato.Insight.Server.ApiPlugin;
using Solrato.Insight.Server.Configuration;
using Solrato.Insight.Server.HttpPlugin;
using Solrato.Insight.Server.Observability;
using Xunit;

namespace Solrato.Tests.Server
{
    /// <summary>
    /// EvaluationServer switches the process's app config and log manager, so these tests run alone.
    /// </summary>
    [CollectionDefinition(Name, DisableParallelization = true)]
    public sealed class ServerCollection : ICollectionFixture<ServerEndpointTests.Server>
    {
        /// <summary>
        /// Tests in classes that name this collection run one after another and share a single
        /// Server fixture.
        /// </summary>
        public const string Name = "014 Insight server";
    }

    /// <summary>
    /// The HTTP protocol initialized as InsightServer does it, with the server's own EvaluationServer and
    /// ObservabilityManager, on a loopback port; no Windows sign-in, no SQL Server and a refusing licence server.
    /// The claim-guarded jobs are called through the same invokers their controllers call.
    /// </summary>
    [Collection(ServerCollection.Name)]
    public sealed class ServerEndpointTests
    {
        private readonly Server _server;

        /// <summary>
        /// xUnit passes in the collection's Server, so every test here shares one Folder, one port
        /// and one EvaluationServer.
        /// </summary>
        public ServerEndpointTests(Server server)
        {
            _server = server;
        }

        [Fact]
        public async Task Root_AnswersWithWelcomePage()
        {
            // An empty relative URI resolves to the client's BaseAddress, so this requests the
            // server root.
            var response = await _server.Client.GetAsync("");

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Contains("A Solrato Insight API Server is running here.", await response.Content.ReadAsStringAsync());
        }

        /// <summary>
        /// The document includes the XML comments files from the application base, beside 018's exe; the test host's
        /// own base is elsewhere, so the server answers it from a domain based on the test output.
        /// </summary>
        [Fact]
        public void SwaggerDocument_ListsV1Routes()
        {
            var setup = AppDomain.CurrentDomain.SetupInformation;
            // The new domain must be able to load SwaggerProbe and the test assembly, so its base
            // is the folder holding this assembly.
            setup.ApplicationBase = Path.GetDirectoryName(typeof(ServerEndpointTests).Assembly.Location);
            // The domain is not unloaded: under Mono, unloading it while the test host ends can crash the host.
            var probe = (SwaggerProbe)AppDomain.CreateDomain("Swagger", null, setup)
                .CreateInstanceAndUnwrap(typeof(SwaggerProbe).Assembly.FullName, typeof(SwaggerProbe).FullName);

            // The probe builds its own Server inside the other domain, with a separate port and
            // temp folder; the shared fixture is not involved.
            var answer = probe.Get("swagger/docs/v1");

            // The first entry is HttpStatusCode.ToString(), so success reads "OK"; the second is
            // the raw body.
            Assert.Equal("OK", answer[0]);
            var document = JObject.Parse(answer[1]);
            Assert.Equal("2.0", (string)document["swagger"]);
            Assert.NotNull(document["paths"]["/v1/Results/Evaluation"]);
            Assert.NotNull(document["paths"]["/v1/Authenticate/GetToken"]);
        }

        [Fact]
        public async Task GetToken_WithoutWindowsSignIn_IsRefused()
        {
            var response = await _server.Client.PostAsync("v1/Authenticate/GetToken",
                new StringContent("{\"UserName\":\"DOMAIN\\\\alice\",\"Password\":\"secret\",\"RequestedMinimumLifetime\":\"01:00:00\"}",
                    Encoding.UTF8, "application/json"));

            // A refusal still comes back as 200; only the flag in the body tells it apart.
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.False((bool)JObject.Parse(await response.Content.ReadAsStringAsync())["CredentialsWereAccepted"]);
        }

        [Fact]
        public async Task Heartbeat_ReportsRunningWithVersion()
        {
            // Invoke fails the test unless the invocation reports Completed, so the result is
            // never read from a failed call.
            var result = await Invoke(_server.Observability.GetHeartbeat, new ObservabilityRequest());

            Assert.Equal(ServerHealthStatus.Running, result.ServerStatus);
            Assert.Equal(Platform20.Common.ApplicationInfo.CurrentApplication.Info.Version.ToString(), result.Version);
        }

        [Fact]
        public async Task LogContent_ReturnsServerLogAndReportsMissingFiles()
        {
            // The file goes directly into Folder, which the configuration received as both of its
            // folders.
            File.WriteAllText(Path.Combine(_server.Folder, InsightServer.InsightServerLogFileName), "server log line");

            var result = await Invoke(_server.Observability.GetLogFilesContent, new ObservabilityRequest());

            Assert.True(result.ServerLog.Success);
            Assert.Equal("server log line", result.ServerLog.LogFileContent);
            // The evaluation logs exist only once something has been logged: each missing one fails the whole answer.
            var errorLogExists = File.Exists(Path.Combine(_server.Folder, "evaluation_error.log"));
            Assert.Equal(errorLogExists, result.EvaluationSoftwareErrorLog.Success);
            // A missing evaluation error log turns the overall Success false even though the
            // server log was read.
            if (!errorLogExists) Assert.False(result.Success);
        }

        [Fact]
        public async Task SearchAssayItem_WithoutSqlServer_ReportsError()
        {
            // The connection string targets port 1 with a 3-second connect timeout, so the search
            // fails within seconds.
            var token = _server.Evaluation.AssayManager.SearchAssay.Invoke(new AssaySearchRequest { SearchParameters = new List<SearchRequestParameter>() });

            // The failure must surface as ReportedError on the token, not as an exception out of
            // Invoke.
            Assert.Equal(InvocationStatus.ReportedError, await token.WaitForCompletionAsync());
            Assert.False(string.IsNullOrEmpty(token.Error.Message));
        }

        [Fact]
        public async Task SearchAssayTree_WithoutSqlServer_ReportsError()
        {
            var token = _server.Evaluation.AssayManager.SearchAssayTree.Invoke(new AssayTreeSearchRequest
            {
                SearchParameters = new AssaySearchRequest { SearchParameters = new List<SearchRequestParameter>() },
            });

            Assert.Equal(InvocationStatus.ReportedError, await token.WaitForCompletionAsync());
            Assert.False(string.IsNullOrEmpty(token.Error.Message));
        }

        [Fact]
        public async Task ResultsEvaluation_SessionNotStarted_AnswersSessionErrorOrReportsFailure()
        {
            var result = await InvokeSession(_server.Evaluation.GetEvaluationData, new GetEvaluationDataRequest { EvaluationId = Guid.NewGuid() });

            // Null only comes back under Mono, where InvokeSession has already checked the
            // failure.
            if (result == null) return;
            Assert.Equal(EvaluationRequestResult.Error, result.Status);
            // The refusal text must name eLicenses.
            Assert.Contains("eLicenses", result.Error);
        }

        [Fact]
        public async Task ResultsRun_SessionNotStarted_AnswersFailureOrReportsFailure()
        {
            var result = await InvokeSession(_server.Evaluation.GetRunData, new GetRunDataRequest { RunId = Guid.NewGuid() });

            if (result == null) return;
            Assert.False(result.Success);
            Assert.Contains("eLicenses", result.Error);
        }

        /// <summary>
        /// The licence stand-in refuses the session (SolratoSessionException, answered as an error response). Under Mono
        /// the session start fails first with a TypeLoadException (System.DirectoryServices.AccountManagement is
        /// missing), which EvaluationServer logs and rethrows, so the invocation reports the error; null is returned then.
        /// </summary>
        private static async Task<TResult> InvokeSession<TParameter, TResult>(IFunctionInvocator<TParameter, TResult> invocator, TParameter parameter)
            where TResult : class
        {
            // Type.GetType("Mono.Runtime") is non-null only when running on Mono.
            if (Type.GetType("Mono.Runtime") == null)
                return await Invoke(invocator, parameter);
            var token = invocator.Invoke(parameter);
            Assert.Equal(InvocationStatus.ReportedError, await token.WaitForCompletionAsync());
            // Reading Result of the failed invocation throws AggregateException, and its inner
            // exception must be the TypeLoadException.
            Assert.IsType<TypeLoadException>(Assert.Throws<AggregateException>(() => token.Result).InnerException);
            return null;
        }

        /// <summary>
        /// Any status other than Completed fails the test before Result is read.
        /// </summary>
        private static async Task<TResult> Invoke<TParameter, TResult>(IFunctionInvocator<TParameter, TResult> invocator, TParameter parameter)
        {
            var token = invocator.Invoke(parameter);
            Assert.Equal(InvocationStatus.Completed, await token.WaitForCompletionAsync());
            return token.Result;
        }

        /// <summary>
        /// Deriving from MarshalByRefObject lets Get run in the other domain, so only the string
        /// array crosses back.
        /// </summary>
        public sealed class SwaggerProbe : MarshalByRefObject
        {
            public string[] Get(string path)
            {
                using (var server = new Server())
                {
                    // Get is a synchronous cross-domain call, so it blocks on the tasks.
                    var response = server.Client.GetAsync(path).Result;
                    return new[] { response.StatusCode.ToString(), response.Content.ReadAsStringAsync().Result };
                }
            }
        }

        /// <summary>
        /// Owns a temp folder, the HTTP protocol and its logger, and puts back the process-wide
        /// state EvaluationServer changes.
        /// </summary>
        public sealed class Server : IDisposable
        {
            private readonly InsightServerHttpProtocol _protocol = new InsightServerHttpProtocol();
            private readonly RollingFileLogger _protocolLogger;

            /// <summary>
            /// Field initializers run before the constructor creates EvaluationServer, so these
            /// hold the process's state from before the switch.
            /// </summary>
            private readonly string _appConfig = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            private readonly object _logHandler = LogHandlerField.GetValue(null);

            public Server()
            {
                // Each instance gets its own folder, so the fixture and the probe's server never
                // share files.
                Folder = Path.Combine(Path.GetTempPath(), "solrato-server-" + Guid.NewGuid().ToString("N"));
                var port = TestHelpers.FreePort();
                var uri = new Uri($"http://127.0.0.1:{port}/");

                var configurationFolder = Path.Combine(Folder, "Protocols", "Http");
                Directory.CreateDirectory(configurationFolder);
                // The protocol reads its loopback URI and token folder from this file, so it must
                // exist before Initialize.
                File.WriteAllText(Path.Combine(configurationFolder, InsightServerHttpProtocol.ConfigurationFileName),
                    new HttpProtocolConfiguration(uri, Path.Combine(Folder, "Tokens")).GetPersistenceString());

                var configuration = new InsightServerConfiguration("127.0.0.1",
                    "Data Source=127.0.0.1,1;Initial Catalog=Solrato Insight Database;User ID=sa;Password=none;Connect Timeout=3",
                    Folder, Folder, TimeSpan.FromHours(1));
                Evaluation = new EvaluationServer(configuration);
                Observability = new ObservabilityManager(configuration.LogFolder);
                _protocolLogger = new RollingFileLogger(Path.Combine(Folder, _protocol.Name, InsightServer.ProtocolLogFileName));
                // Unlike the 017 tests, Observability is enabled here, so the heartbeat and log
                // routes are served too.
                _protocol.Initialize(Evaluation, Observability,
                    new ServerProtocolParameters(null, Folder, _protocolLogger, configuration.MaximumTokenValidTime, AvailableEndpoints.Functional | AvailableEndpoints.Observability));
                // The 30-second timeout keeps a hung server from stalling the run.
                Client = new HttpClient { BaseAddress = uri, Timeout = TimeSpan.FromSeconds(30) };
            }

            /// <summary>
            /// Being static, this is resolved before the instance initializer of _logHandler reads
            /// it.
            /// </summary>
            private static FieldInfo LogHandlerField { get; } =
                typeof(Platform20.Common.Logging.LogManager).GetField("_handler", BindingFlags.NonPublic | BindingFlags.Static);

            public string Folder { get; }

            public EvaluationServer Evaluation { get; }

            public ObservabilityManager Observability { get; }

            public HttpClient Client { get; }

            public void Dispose()
            {
                Client.Dispose();
                // The protocol was given _protocolLogger, so it is disposed before the logger.
                _protocol.Dispose();
                _protocolLogger.Dispose();
                // Gives the rest of the test run back the app config and log manager EvaluationServer switched.
                typeof(EvaluationServer).Assembly.GetType("Solrato.Insight.Server.AppConfigLoader")
                    .GetMethod("Change").Invoke(null, new object[] { _appConfig });
                // The log handler is restored after the app config, both from the values captured
                // at construction.
                LogHandlerField.SetValue(null, _logHandler);
                try
                {
                    Directory.Delete(Folder, true);
                }
                catch (IOException)
                {
                    // The evaluation log files stay open for the process's lifetime.
                }
            }
        }
    }
}
