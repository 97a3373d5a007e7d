/*
 * Hosts the evaluation API over HTTP(S) with OWIN self-hosting. Initialize reads the persisted
 * configuration from the protocol folder, logs and validates it, builds an Authenticator, starts
 * the web server with retries, and then publishes which endpoint types are served through
 * machine-wide named events. The web server calls Configure, which wires the controllers through
 * Resolver and places the Windows authentication and concurrency-limit middleware in front of Web
 * API. Initialize must run before anything that reads Parameters or the service fields. Dispose
 * stops the server and releases the status events once. Status indicators from GetStatusIndicator
 * open the same named events, so they observe the served state without changing it.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.ExceptionServices;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using Solrato.Authentication;
using Solrato.Http;
using Solrato.Insight.Api;
using Solrato.Insight.Server.ApiPlugin;
using Solrato.Insight.Server.ApiPlugin.Evaluation;
using Solrato.Insight.Server.ApiPlugin.Observability;
using Solrato.Insight.Server.HttpPlugin.Authentication;
using Solrato.Insight.Server.HttpPlugin.Version1;
using Solrato.Time;
using Microsoft.Owin.Hosting;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Owin;
using Swashbuckle.Application;
using ILogger = Solrato.Insight.Server.ApiPlugin.ILogger;
using IProtocolStatusIndicator = Solrato.Insight.Server.ApiPlugin.IProtocolStatusIndicator;
using LogLevel = Solrato.Insight.Server.ApiPlugin.LogLevel;
using AvailableEndpoints = Solrato.Insight.Server.ApiPlugin.AvailableEndpoints;

namespace Solrato.Insight.Server.HttpPlugin
{
    /// <summary>
    /// The HTTP Protocol is the primary protocol for communicating with the Solrato Insight API Server.
    /// Find more information in the Solrato Insight API Guide.
    /// </summary>
    public sealed class InsightServerHttpProtocol : IEvaluationProtocol
    {
        public const string ProtocolName = "Solrato Http REST Protocol";
        public const string ConfigurationFileName = "http_configuration.json";

        /// <summary>
        /// Maximum number of requests MaxConccurrentMiddleware lets through at once; further
        /// concurrent requests receive status 429.
        /// </summary>
        private const int RateLimit = 20;
        private const string ApiGuideReferal = "See the Solrato Insight API Guide for more information.";
        /// <summary>
        /// Handle returned by WebApp.Start; disposing it stops the web server.
        /// </summary>
        private IDisposable _webApp;
        private Authenticator _authenticator;
        private ISolratoEvaluation _evaluation;
        private IApiObservabilityManager _observabilityManager;
#nullable enable
        private IProtocolStatusIndicator? _statusIndicator;
        /// <summary>
        /// 0 while live and 1 after Dispose; it is only changed through Interlocked.Exchange.
        /// </summary>
        private volatile int _isDisposed;
        private ServerProtocolParameters Parameters { get; set; }
        private HttpProtocolConfiguration? Configuration { get; set; }
#nullable enable

        /// <summary>
        /// Reads Parameters, so it is only usable after Initialize has assigned them. Example: a
        /// ProtocolFolder of C:\Data gives C:\Data\Protocols\Http\http_configuration.json.
        /// </summary>
        private string ConfigurationFilePath => Path.Combine(Parameters.ProtocolFolder, "Protocols", "Http",
            ConfigurationFileName);

        /// <inheritdoc />
        public string Name => ProtocolName;

        /// <inheritdoc />
        public void Initialize(
            ISolratoEvaluation evaluationApi,
            IApiObservabilityManager apiObservabilityManager,
            ServerProtocolParameters parameters)
        {
            // Assigned first because ConfigurationFilePath and the logging below read it.
            Parameters = parameters;
            // Nothing is caught here, so a missing file, an unknown persistence version or bad
            // JSON aborts Initialize with the I/O, format or JSON exception.
            var cfg = HttpProtocolConfiguration.FromPersistenceLines(File.ReadAllLines(ConfigurationFilePath));
            Configuration = cfg;
            LogHeader(cfg, parameters);
            // Throws ArgumentException for a missing or non-HTTP(S) Uri; everything else it checks
            // only produces log lines.
            ValidateConfiguration(cfg, parameters);
            // These fields must be set before StartWebServer, because WebApp.Start calls
            // Configure, which hands them to the controllers and middleware.
            _evaluation = evaluationApi;
            _observabilityManager = apiObservabilityManager;
            // Raises the configured maximum to at least one second and otherwise keeps it: 0.5 s
            // becomes 1 s, and 1 h stays 1 h.
            var maxPersistentValid =
                Clamp(parameters.MaximumAuthenticationTokenValidTime, TimeSpan.FromSeconds(1),
                    parameters.MaximumAuthenticationTokenValidTime);
            // The argument after maxPersistentValid is 5 s clamped into 1 s..maxPersistentValid,
            // so a 2 s maximum yields 2 s and a 1 h maximum yields 5 s. Tokens go to the
            // configuration's TokenPersistenceDirectory, which FromPersistenceLines always sets to
            // the current user's default directory.
            _authenticator = new Authenticator(
                new WindowsAdCredentialsValidator(
                    evaluationApi.Security,
                    parameters.Logger),
                System.Security.Cryptography.RandomNumberGenerator.Create(),
                TimeSource.LocalTime,
                new FileBasedTokenPersistence(
                    cfg.TokenPersistenceDirectory),
                128,
                maxPersistentValid,
                Clamp(TimeSpan.FromSeconds(5), TimeSpan.FromSeconds(1), maxPersistentValid), 0.75);
            _webApp = StartWebServer(
                cfg.Uri.AbsoluteUri,
                Configure);
            // Created only after the server has started, with the initial flags taken from
            // parameters.ServerStatus; the named events it sets let other processes see the served
            // endpoint types.
            _statusIndicator = new ProtocolStatusIndicator(parameters.ServerStatus, cfg.Uri);
            Parameters.Logger.Log(
                $"Http serves the following endpoint types: {_statusIndicator.CurrentState}", LogLevel.Info);
        }

        /// <inheritdoc />
        public void Dispose()
        {
            // Only the first caller sees 0 and disposes; repeated or concurrent calls skip the
            // body.
            if (Interlocked.Exchange(ref _isDisposed, 1) == 0)
            {
                _webApp?.Dispose();
                ((IDisposable?)_statusIndicator)?.Dispose();
            }
        }

        /// <summary>
        /// Tries WebApp.Start up to five times and returns the running server. Each failure logs,
        /// sleeps one second and counts an attempt. After the fifth failure, having slept once
        /// more, it logs a summary and rethrows that last exception. A success on any attempt
        /// breaks out before the count check.
        /// </summary>
        private IDisposable StartWebServer(
            string absoluteUri,
            Action<Owin.IAppBuilder> configure)
        {
            const int retries = 5;
            var delay = TimeSpan.FromSeconds(1);
            ExceptionDispatchInfo thrown = null;
            IDisposable webApp;
            for (var attemptStart = 1;; attemptStart++)
            {
                try
                {
                    webApp = WebApp.Start(absoluteUri,
                        configure);
                    break;
                }
                catch (Exception e)
                {
                    // Capturing keeps the original stack trace for the final rethrow.
                    thrown = ExceptionDispatchInfo.Capture(e);

                    // delay.Seconds is the seconds component of the delay, 1 here.
                    Parameters.Logger.Log($"Failed to start Web Server, retrying in {delay.Seconds} second (attempt {attemptStart}/{retries})",
                        LogLevel.Info);
                    Thread.Sleep(delay);
                }
                if (attemptStart == retries)
                {
                    Parameters.Logger.Log(
                        $"Failed to start Web Server in {retries} attempts. Please consider using another port or otherwise reviewing the URL configuration." + Environment.NewLine + ApiGuideReferal,
                        LogLevel.Info);
                    // Rethrows the fifth failure as if from its original throw site.
                    thrown!.Throw();
                    return null;
                }
            }

            return webApp;
        }

        /// <summary>
        /// Writes a banner with the base URL before validation runs, so the banner appears even
        /// when validation throws.
        /// </summary>
        private static void LogHeader(HttpProtocolConfiguration cfg, ServerProtocolParameters parameters)
        {
            var log = parameters.Logger;
            var url = cfg.Uri;
            log.Log("##############################################################", LogLevel.Info);
            log.Log("### Starting Solrato Insight API Server HTTP(S) Protocol", LogLevel.Info);
            log.Log($"### Base URL: {url}", LogLevel.Info);
            log.Log("##############################################################", LogLevel.Info);
        }

        /// <summary>
        /// Rejects configurations that cannot start an HTTP(S) server and logs diagnostics for
        /// everything else; the port check and the HTTP.sys checks never stop startup.
        /// </summary>
        private static void ValidateConfiguration(HttpProtocolConfiguration cfg, ServerProtocolParameters parameters)
        {
            var log = parameters.Logger;
            if (cfg.Uri == null)
            {
                log.Log("Configuration error: Uri is missing", LogLevel.Info);
                throw new ArgumentException("Uri is missing");
            }

            // Uri.Scheme is normalized to lowercase, so a URL written as HTTPS also passes as
            // https.
            if (cfg.Uri.Scheme != "http" && cfg.Uri.Scheme != "https")
            {
                log.Log("Configuration error: Uri must be http or https", LogLevel.Info);
                throw new ArgumentException("Uri must be http or https");
            }

            if (cfg.Uri.Scheme == "http")
            {
                log.Log(
                    "Attempting to start a HTTP server. Communication will be unecrypted and may be intercepted by man-in-the-middle attacks.",
                    LogLevel.Info);
            } else
            {
                log.Log(
                    "Attempting to start a HTTPS server. Communication will be encrypted.",
                    LogLevel.Info);
            }
            var port = cfg.Uri.Port;
            if (port == -1) // no port specified
            {
                log.Log("Port information is missing. Cannot check for port collision.", LogLevel.Info);
            } else if (!PortIsFree(port))
            {
                log.Log($"Port {port} is already in use. Cannot start server on this port.", LogLevel.Info);
            } else
            {
                log.Log($"Port {port} is free. Server will attempt to start on this port.", LogLevel.Info);
            }

            CheckHttpSystemConfiguration(cfg.Uri, log);
        }

        /// <summary>
        /// Checks the Windows HTTP system configuration for the given URL. Because Windows uses a particular system for processing http requests, the security protocol may be configured in a separate way and can cause failures when connecting to the server if it is not configured correctly. <br/>
        /// This method checks whether the URL has reservations that may cause connection issues, and if the URL is configured with a valid SSL certificate.<br/>
        /// Note: Since the static configuration is system wide and visible to all users, it is likely to be already configured.
        /// The successful termination and logged information will be useful for a configuration where the server is actively restricted and manually configured.
        /// </summary>
        /// <param name="url">The URL to check for Windows Http system configuration.</param>
        /// <param name="logger">Server logger.</param>
        /// <returns>True if test(s) passed, otherwise false.</returns>
        public static bool CheckHttpSystemConfiguration(Uri url, ILogger logger)
        {
            try
            {
                // Starts true and is cleared by a reservation that belongs to someone else or by
                // the lack of a valid HTTPS certificate; an unreserved URL counts as passed.
                var allTestsPassed = true;
                using var system = new HttpSystem();
                HttpUrlConfiguration httpUrlConfiguration = system.GetHttpUrlConfiguration(url);
                if (httpUrlConfiguration.IsReserved)
                {
                    // Looks for the current user's SID string in the reservation's security
                    // descriptor.
                    if (httpUrlConfiguration.Reservation.SecurityDescriptor.Contains(
                            WindowsIdentity.GetCurrent().User!.Value))
                    {
                        logger.Log(
                            $"The URL {url} is reserved for the current user in Windows HTTP.sys. Server will attempt to start on this URL.",
                            LogLevel.Info);
                    } else
                    {
                        logger.Log(
                            $"The URL {url} is reserved for another user or group in Windows HTTP.sys. Server will attempt to start on this URL anyway." + Environment.NewLine +
                            $"If the server fails to start, please review your HTTP reservations using the \"netsh http show urlacl\" command, or consider using another port.",
                            LogLevel.Info);
                        allTestsPassed = false;
                    }
                } else
                {
                    logger.Log(
                        $"The URL {url} is not reserved in Windows HTTP.sys. Server will attempt to start on this URL.",
                        LogLevel.Info);
                }

                if (url.Scheme == "https")
                {
                    // Passes when any binding holds an X509Certificate2 whose chain verifies and
                    // that has a private key; certificates of other types are dropped by OfType.
                    if (httpUrlConfiguration.SslCertificateSettings.Select(c => c.Certificate)
                        .OfType<System.Security.Cryptography.X509Certificates.X509Certificate2>()
                        .Any(cert => cert.Verify() && cert.HasPrivateKey))
                    {
                        logger.Log($"The URL {url} has a valid SSL certificate configured in Windows HTTP.sys.", LogLevel.Info);
                    } else
                    {
                        logger.Log(
                            $"Could not find a valid certificate added for the URL {url} in Windows HTTP.sys. Server will attempt to start anyway." + Environment.NewLine +
                            "If connecting to the server fails, please review your SSL certificate configuration." + Environment.NewLine +
                            HttpsCertificateRecommendationMessage(url.Port.ToString(System.Globalization.CultureInfo.InvariantCulture)) + Environment.NewLine +
                            ApiGuideReferal,
                            LogLevel.Info);
                        allTestsPassed = false;
                    }
                }
                return allTestsPassed;

            }
            catch (Exception)
            {
                // Any exception, including one from creating HttpSystem, is turned into this log
                // line and a false result instead of reaching the caller.
                logger.Log(
                    "Failed to perform one or more Windows HTTP.sys test(s) due to an unforeseen error, server will attempt to start anyway." + Environment.NewLine +
                    "If you encounter any issues, please check the certificate configuration and that the port is free and not reserved." +
                    "See the Solrato Insight API Guide for more information.",
                    LogLevel.Info);
                return false;
            }
        }

        /// <summary>
        /// Checks if a TCP port is available on the local machine. 
        /// </summary>
        /// <param name="port">A port number to check for availability.</param>
        private static bool PortIsFree(int port)
        {
            // Probes by binding a listener on all interfaces; if another socket holds the port,
            // Start throws SocketException and the result is false.
            var listener = new System.Net.Sockets.TcpListener(IPAddress.Any, port);
            listener.ExclusiveAddressUse = false;
            try
            {
                listener.Start();
                return true;
            } catch (System.Net.Sockets.SocketException)
            {
                return false;
            }
            finally
            {
                // Also runs when Start failed, and releases the port so the web server can bind it
                // afterwards.
                listener.Stop();
            }

        }

        /// <summary>
        /// Clamps a time span between two limits.
        /// </summary>
        /// <param name="value">The value to restrict.</param>
        /// <param name="min">The lowest allow value of the <paramref name="value"/>.</param>
        /// <param name="max">The highest allowed value of the <paramref name="value"/>.</param>
        /// <returns>The original value if it is withing the specified limits, otherwise the limit value that is closest to the <paramref name="value"/>.</returns>
        private static TimeSpan Clamp(TimeSpan value, TimeSpan min, TimeSpan max)
        {
            // Example with min 1 s and max 3 s: 0.5 s gives 1 s, 5 s gives 3 s, and 2 s stays 2 s.
            return value < min
                ? min
                : value > max
                    ? max
                    : value;
        }

        /// <summary>
        /// Passed to WebApp.Start as the startup delegate that builds the OWIN pipeline for the
        /// server.
        /// </summary>
        private void Configure(Owin.IAppBuilder appBuilder)
        {
            Parameters.Logger.Log(
                "Initialization - Http Server starting...",
                LogLevel.Info);
            // Each controller is registered once and cloned whenever Web API resolves it, keyed by
            // its concrete type.
            var resolver = new Resolver();
            resolver.Add(new AuthenticationController(_authenticator, Parameters.Logger));
            resolver.Add(new AssayManagementController(_evaluation.AssayManager, Parameters.Logger));
            resolver.Add(new EvaluationController(_evaluation, Parameters.Logger));
            resolver.Add(new ObservabilityController(_observabilityManager, Parameters.Logger));
            resolver.Add(new ApiWelcomeMessageController());
            var configuration = new HttpConfiguration()
            {
                DependencyResolver = resolver,
            };
            // Enums in JSON bodies are written and read as their names rather than as numbers.
            configuration
                .Formatters
                .JsonFormatter
                .SerializerSettings
                .Converters
                .Add(new StringEnumConverter());
            // Swagger descriptions come from XML documentation files in the application's base
            // directory; the document is published as version v1 with Basic authentication
            // declared, and the UI offers submission only for POST operations.
            configuration.EnableSwagger(c =>
            {
                var binFolder = AppDomain.CurrentDomain.BaseDirectory;

                var apiXmlPath = Path.Combine(binFolder, "Solrato.Insight.Api.xml");
                var serverXmlPath = Path.Combine(binFolder, "Solrato.Insight.Server.HttpPlugin.xml");

                c.BasicAuth("basic").Description("Basic HTTP Authentication");
                c.SingleApiVersion("v1", "Solrato Insight API Server");
                c.UseFullTypeNameInSchemaIds();
                c.DescribeAllEnumsAsStrings();
                c.IncludeXmlComments(apiXmlPath);
                c.IncludeXmlComments(serverXmlPath);
                c.PrettyPrint();
            }).EnableSwaggerUi(c => { c.SupportedSubmitMethods("post"); });

            // Needed for the [Route] attributes, such as the empty route of
            // ApiWelcomeMessageController.
            configuration.MapHttpAttributeRoutes();
            configuration.EnsureInitialized();
            // OWIN middleware runs in registration order: Windows authentication first, then the
            // limit of RateLimit concurrent requests, then Web API.
            appBuilder.Use<WinAdAuthenticationMiddleware>(_authenticator, Parameters.Logger);
            appBuilder.Use<MaxConccurrentMiddleware>(RateLimit, Parameters.Logger);
            appBuilder.UseWebApi(configuration);
            Parameters.Logger.Log(
                "Initialization - Http Server started!",
                LogLevel.Info);
        }

        /// <inheritdoc />
        public IProtocolStatusIndicator GetStatusIndicator()
        {
            return HttpProtocolStatusIndicator(Configuration?.Uri ?? new Uri("http://localhost"));
        }

        /// <summary>
        /// Returns a message recommending how to configure the machine https certificates and network settings
        /// to resolve https authentication issues the server will report if https is not configured correctly.
        /// </summary>
        /// <param name="port">The port number the https message should recommend using.</param>
        /// <returns>A recommendation message of how to restore https server protocols.</returns>
        public static string HttpsCertificateRecommendationMessage(string port)
        {
            // The port is trimmed before it is inserted, and every line, including the last, ends
            // with Environment.NewLine.
            return
                $"• Ensure the Https certificate is {Environment.NewLine}" +
                $"    - issued for this machine.{Environment.NewLine}" +
                $"    - available in the machine's Windows Certificate Store under \"Local Computer -> Personal -> Certificates\".{Environment.NewLine}" +
                $"    - added to the configured https port {port.Trim()} using the netsh command.{Environment.NewLine}";
        }

        /// <summary>
        /// Create a status indicator using the HTTP(S) protocol
        /// </summary>
        /// <param name="url">URL used to address the Protocol.</param>
        /// <returns>Protocol status indicator representing HTTP(S) functionality on a URL address.</returns>
        public static IProtocolStatusIndicator HttpProtocolStatusIndicator(Uri url)
        {
            // With AvailableEndpoints.None neither event is set on creation, and events that
            // already exist keep their state.
            return new ProtocolStatusIndicator(AvailableEndpoints.None, url);
        }

        /// <summary>
        /// Stores each endpoint type as a machine-wide named manual-reset event derived from the
        /// URL, so every instance built for the same URL, in this process or another, shares the
        /// same flags.
        /// </summary>
        private sealed class ProtocolStatusIndicator : IProtocolStatusIndicator, IDisposable
        {
            /// <summary>
            /// The Global\ prefix places the events in the global kernel namespace, which is
            /// visible across sessions.
            /// </summary>
            private const string InsightServerMutexNamePrefix = "Global\\SolratoInsightApiServer_Http_";
            private const string FunctionalEndpoint = "Functional";
            private const string ObservabilityEndpoint = "Observability";

            /// <summary>
            /// Active state representation for the HTTP(s) protocol.
            /// </summary>
            /// <param name="endpoints">The endpoints that are available.</param>
            /// <param name="url">The URL address for the API Server.</param>
            public ProtocolStatusIndicator(AvailableEndpoints endpoints, Uri url)
            {
                var kernelSafeUrlMoniker = GetKernelSafeUrlMoniker(url ?? throw new ArgumentNullException(nameof(url)));
                Functional = new InterProcessFlag(
                    $"{InsightServerMutexNamePrefix}{kernelSafeUrlMoniker}{FunctionalEndpoint}",
                    endpoints.HasFlag(AvailableEndpoints.Functional));
                Observability = new InterProcessFlag(
                    $"{InsightServerMutexNamePrefix}{kernelSafeUrlMoniker}{ObservabilityEndpoint}",
                    endpoints.HasFlag(AvailableEndpoints.Observability));
            }

            private static string GetKernelSafeUrlMoniker(Uri url)
            {
                var urlString = url.ToString();
                // Truncated to 100 characters to bound the length of the event names.
                if (urlString.Length > 100)
                {
                    urlString = urlString.Substring(0, 100);
                }
                // Backslash is the separator in kernel object names, so it and the other URL
                // punctuation become underscores.
                urlString = urlString.Replace("\\", "_").Replace("/", "_")
                    .Replace(":", "_").Replace(".", "_").Replace(" ", "_");
                return urlString + "_";
            }

            private InterProcessFlag Functional { get; }
            private InterProcessFlag Observability { get; }

            /// <summary>
            /// ORs the flags whose events are set: only Observability set yields Observability, and
            /// both set yield Functional | Observability.
            /// </summary>
            public AvailableEndpoints CurrentState =>
                GetState(AvailableEndpoints.Functional, Functional) |
                GetState(AvailableEndpoints.Observability, Observability);

            private static AvailableEndpoints GetState(AvailableEndpoints state, InterProcessFlag handle)
            {
                if (!handle.IsSet)
                {
                    return AvailableEndpoints.None;
                }

                return state;
            }

            public async Task<AvailableEndpoints> TryWaitForChange(AvailableEndpoints initialState, TimeSpan timeout)
            {
                // The token source cancels after the timeout, which ends the polling loop with the
                // state current at that moment.
                using var cancel = new CancellationTokenSource(timeout);
                return await TryWaitForChange(initialState, cancel.Token);
            }

            public async Task<AvailableEndpoints> TryWaitForChange(AvailableEndpoints initialState,
                CancellationToken cancellationToken)
            {
                // Polls every 40 ms and returns the first state that differs from initialState, or
                // the current state once cancellation is requested; cancellation never throws.
                while (true)
                {
                    var newState = CurrentState;
                    if (cancellationToken.IsCancellationRequested ||
                        newState != initialState)
                    {
                        return newState;
                    }

                    // The delay ignores the token, so cancellation is noticed at the next poll, up
                    // to about 40 ms later.
                    await Task.Delay(40, CancellationToken.None);
                }
            }

            public void Dispose()
            {
                // Closes only this instance's handles; the named events persist while other
                // handles to them remain open.
                Functional?.Dispose();
                Observability?.Dispose();
            }
        }
    }
}
