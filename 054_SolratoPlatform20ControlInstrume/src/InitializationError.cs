/*
 * Wraps instrument initialization problems as IInitializationError values that carry a message, an
 * optional exception, an action and a severity. The factory turns instrument exit codes into
 * errors whose message is the decoder's user-facing text and whose severity is always Error.
 */
using System;
using Solrato.Platform20.Control.InstrumentManagement.ErrorHandling;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.Defines;

namespace Solrato.Platform20.Control.InstrumentManagement
{
    public class InitializationError : IInitializationError
    {
        public string Message { get; private set; }
        public Exception Exception { get; private set; }
        public InitializationAction Action { get; private set; }
        public InitializationErrorSeverity Severity { get; private set; }

        public InitializationError(Exception exception)
        {
            // A null exception is rejected here because the message is built from it.
            if(exception == null)
                throw new ArgumentNullException(nameof(exception));

            Exception = exception;
            // Uses ToString rather than Message, so the text includes the exception type and its
            // stack trace; Action stays at its default value.
            Message = exception.ToString();
            Severity = InitializationErrorSeverity.Error;
        }

        public InitializationError(string message, InitializationErrorSeverity severity)
        {
            Message = message;
            Severity = severity;
        }

        public InitializationError(string message, InitializationAction action, InitializationErrorSeverity severity)
        {
            Message = message;
            Action = action;
            Severity = severity;
        }

        public InitializationError(Exception exception, string message, InitializationAction action)
        {
            Exception = exception;
            Message = message;
            // An explicit message takes priority; a null message falls back to the exception's own
            // Message, and both may be null.
            if(message == null && exception != null)
                Message = exception.Message;
            Action = action;
            Severity = InitializationErrorSeverity.Error;
        }
    }

    public static class InitializationErrorFactory
    {
        public static InitializationError CreateFromExitCode(InstrumentCommunication.ExitCode exitCode)
        {
            var decoder = new InstrumentExitCodeDecoder(exitCode);

            return new InitializationError(decoder.UserErrorMessage, InitializationErrorSeverity.Error);
        }

        public static InitializationError CreateFromExitCodeForInstrument(InstrumentCommunication.ExitCode exitCode, string instrumentType)
        {
            
            // Looks up a decoder specific to the given instrument type and falls back to the
            // default decoder when none applies.
            return new InitializationError(InstrumentExitCodeDecoder.TryGetForSystemOrFallBackToDefault(exitCode, instrumentType).UserErrorMessage, InitializationErrorSeverity.Error);
        }

        public static InitializationError CreateFromInstrumentManagerExitCode(InstrumentManagerExitCode errorCode)
        {
            // The instrument manager's own error code is first wrapped into an instrument ExitCode
            // so the same decoder can produce the message.
            var decoder = new InstrumentExitCodeDecoder(RunTimeError.CreateExitCode(errorCode));

            return new InitializationError(decoder.UserErrorMessage, InitializationErrorSeverity.Error);
        }

    }
}
