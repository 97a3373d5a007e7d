/*
 * Collects errors raised during startup. ReportError logs the error and appends it to the list
 * supplied by the caller, with severity Exception. The abort-or-retry request is passed to the
 * NotificationsHandler, which is looked up from the module handler manager on every call.
 */
using System.Collections.Generic;
using System.Globalization;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Control.InstrumentManagement.Handlers;
using Solrato.Platform20.Control.InstrumentManagement.Interfaces;
using Solrato.Platform20.Control.Interfaces;

namespace Solrato.Platform20.Control.InstrumentManagement.ErrorHandling
{
  internal class StartupErrorReporter : IErrorReporter
  {
    private readonly List<IInitializationError> _initializationErrors;
    private readonly ModuleHandlerManager _moduleHandlerManager;
    private readonly ILogger _logger;

    public StartupErrorReporter(List<IInitializationError> initializationErrors, ModuleHandlerManager moduleHandlerManager)
    {
      // The caller's list is stored, not copied, so errors added here appear in the caller's own
      // list.
      _initializationErrors = initializationErrors;
      _moduleHandlerManager = moduleHandlerManager;
      _logger = LogManager.GetLogger(typeof(StartupErrorReporter));
    }

    // Implementation of interface IErrorReporter

    public void ReportError(string contextMessage, string errorMessage)
    {
      _logger.Error($"{contextMessage} - {errorMessage}");
      // The stored text is the context, a colon, a newline, then the error message.
      _initializationErrors.Add(new InitializationError(string.Format(CultureInfo.CurrentCulture, "{0}:\n{1}", contextMessage, errorMessage), InitializationErrorSeverity.Exception));
    }

    public AbortRetry ReportErrorAndWaitForAbortOrRetry(string contextMessage, string errorMessage)
    {
      return _moduleHandlerManager.GetModuleHandler<NotificationsHandler>().ReportErrorAndWaitForAbortOrRetry(contextMessage, errorMessage);
    }
  }
}
