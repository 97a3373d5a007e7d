/*
 * Runs one server protocol on a pool thread and reports how it ended as a ProtocolExecutionStatus.
 * InitializeAndRun first initializes the protocol. If that succeeds, it waits on a completion
 * source, which ReportFatalError completes with a runtime error and Dispose cancels, giving an
 * orderly shutdown. The parameters are rebuilt with this object as the protocol's server
 * interface, which is how the protocol reaches ReportFatalError. An atomic flag makes the protocol
 * and logger dispose only once, whichever of ReportFatalError or Dispose runs first.
 */
using System;
using System.Threading.Tasks;
using Solrato.Insight.Server.ApiPlugin;
using Solrato.Insight.Server.ApiPlugin.Observability;
using Solrato.Insight.Server.Observability;
using Solrato.Platform20.Common.Concurrency;
using Solrato.Platform20.Common.Extensions;

namespace Solrato.Insight.Server
{
    internal sealed class ServerProtocol<TServerInterface> : IDisposable, IServerProtocolInterface
        where TServerInterface : class
    {
        public ServerProtocol(IServerProtocol<TServerInterface> protocol, TServerInterface functionalInterface,
            ObservabilityManager apiLogManager, ServerProtocolParameters parameters)
        {
            Protocol = protocol ?? throw new ArgumentNullException(nameof(protocol));
            FunctionalInterface = functionalInterface ?? throw new ArgumentNullException(nameof(functionalInterface));
            ApiLogManager = apiLogManager ?? throw new ArgumentNullException(nameof(apiLogManager));
            // Copies the caller's settings but substitutes this instance, so the protocol reports
            // fatal errors back to this wrapper.
            Parameters = new ServerProtocolParameters(this, parameters.ProtocolFolder, parameters.Logger,
                parameters.MaximumAuthenticationTokenValidTime, parameters.ServerStatus);
            // Whichever of TrySetResult in ReportFatalError or TrySetCanceled in Dispose runs
            // first decides the outcome; the later call is ignored.
            ProtocolExecutionResult = new TaskCompletionSource<ProtocolExecutionStatus>();
            DisposeFlag = new AtomicFlag(false);
        }

        public string Name => Protocol.Name;

        private IServerProtocol<TServerInterface> Protocol { get; }
        private TServerInterface FunctionalInterface { get; }
        private ObservabilityManager ApiLogManager { get; }
        private ServerProtocolParameters Parameters { get; }

        private TaskCompletionSource<ProtocolExecutionStatus> ProtocolExecutionResult { get; }

        private AtomicFlag DisposeFlag { get; }

        private RollingFileLogger Logger => Parameters.Logger as RollingFileLogger;

        public async Task<ProtocolExecutionStatus> InitializeAndRun()
        {
            // Task.Run moves the synchronous Initialize call and the wait off the caller's thread.
            return await Task.Run(RunProtocol).ConfigureAwait(false);
        }

        private async Task<ProtocolExecutionStatus> RunProtocol()
        {
            try
            {
                // Initialization runs synchronously, and its failures come back as a status, so a
                // failed protocol returns without ever waiting on the completion source.
                var status = InitializeAsync();
                if (status.Status != ProtocolStatus.Success)
                {
                    return status;
                }

                Logger.Log($"Protocol '{Name}' Initialized", LogLevel.Fatal);

                // Stays here until ReportFatalError or Dispose completes the completion source.
                status = await RunAsync();
                return status;
            }
            catch (Exception exception)
            {
                Logger.Log(
                    $"[RUNTIME ERROR]: {exception.GetMessageIncludingInnerExceptionMessages()}{Environment.NewLine}{exception.StackTrace}",
                    LogLevel.Fatal);
                return new ProtocolExecutionStatus(Protocol.Name, ProtocolStatus.RuntimeError, exception);
            }
        }

        private async Task<ProtocolExecutionStatus> RunAsync()
        {
            try
            {
                // Awaiting a cancelled completion source throws TaskCanceledException, which is
                // caught below as OperationCanceledException and turned into an orderly shutdown.
                var protocolExecutionStatus = await ProtocolExecutionResult.Task.ConfigureAwait(false);
                return protocolExecutionStatus;
            }
            catch (OperationCanceledException)
            {
                Logger.Log("Orderly shutdown requested by server", LogLevel.Fatal);
                return ProtocolExecutionStatus.OrderlyShutdown(Protocol.Name);
            }
            catch (Exception exception)
            {
                Logger.Log(
                    $"[RUNTIME ERROR]: {exception.GetMessageIncludingInnerExceptionMessages()}{Environment.NewLine}{exception.StackTrace}",
                    LogLevel.Fatal);
                return new ProtocolExecutionStatus(Protocol.Name, ProtocolStatus.RuntimeError, exception);
            }
        }

        private ProtocolExecutionStatus InitializeAsync()
        {
            try
            {
                Protocol.Initialize(FunctionalInterface, ApiLogManager, Parameters);
                return ProtocolExecutionStatus.Success(Protocol.Name);
            }
            catch (Exception exception)
            {
                Logger.Log(
                    $"[INITIALIZATION ERROR]: {exception.GetMessageIncludingInnerExceptionMessages()}{Environment.NewLine}{exception.StackTrace}",
                    LogLevel.Fatal);
                return new ProtocolExecutionStatus(Protocol.Name, ProtocolStatus.InitializationError, exception);
            }
        }

        public void ReportFatalError(string message)
        {
            // With a null message, nothing is logged and no result is set, but the protocol is
            // still disposed; RunAsync then keeps waiting until Dispose cancels the source.
            if (message is {})
            {
                Logger.Log($"[FATAL ERROR]: {message}", LogLevel.Fatal);
                ProtocolExecutionResult.TrySetResult(
                    new ProtocolExecutionStatus(Protocol.Name, ProtocolStatus.RuntimeError, message));
            }
            DisposeProtocol();
        }

        public void Dispose()
        {
            // Cancelling only takes effect if no fatal error result was set first, so a reported
            // error keeps its status.
            ProtocolExecutionResult.TrySetCanceled();
            DisposeProtocol();
        }

        private void DisposeProtocol()
        {
            // TrySet succeeds only for the first caller, so the protocol and logger are disposed
            // exactly once even if both disposal paths run.
            if (DisposeFlag.TrySet())
            {
                Protocol.Dispose();
                Logger.Dispose();
            }
        }
    }
}
