/*
 * Holds one error text with its severity; ToString gives "Severity: text", and a plain string
 * converts implicitly into an entry with Severity.Error.
 */
using System;

namespace Solrato.Platform20.Common.RecoverableErrors
{
    public sealed class ErrorMessage
    {
        public ErrorMessage(string message, Severity severity)
        {
            Message = message ?? throw new ArgumentNullException(nameof(message));
            Severity = severity;
        }

        public string Message { get; }

        public Severity Severity { get; }

        public override string ToString() => Severity + ": " + Message;

        public static implicit operator ErrorMessage(string message) => new(message, Severity.Error);
    }
}
