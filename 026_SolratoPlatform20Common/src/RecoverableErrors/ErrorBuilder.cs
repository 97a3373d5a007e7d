/*
 * Accumulates ErrorMessage entries, keeping only those whose severity is in an accepted set, and
 * builds an ErrorsAndResult from them and a result. Every Add method returns the builder, so calls
 * can be chained.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.RecoverableErrors
{
    public sealed class ErrorBuilder
    {
        /// <summary>
        /// Accepts every value defined in Severity.
        /// </summary>
        public ErrorBuilder() : this(Enum.GetValues(typeof(Severity)).Cast<Severity>()) { }

        public ErrorBuilder(IEnumerable<Severity> severities)
        {
            Severities = new HashSet<Severity>(severities.Distinct());
            Errors = new List<ErrorMessage>();
        }

        private HashSet<Severity> Severities { get; }

        private List<ErrorMessage> Errors { get; }

        public ErrorBuilder AddError(Exception ex) => AddError(ex.Message, Severity.Exception);

        /// <summary>
        /// Formats the message with the invariant culture, so numbers and dates do not depend on
        /// the current culture.
        /// </summary>
        public ErrorBuilder AddError(FormattableString message, Severity severity) => AddError(FormattableString.Invariant(message), severity);

        public ErrorBuilder AddError(string message, Severity severity) => AddError(new ErrorMessage(message, severity));

        public ErrorBuilder AddError(ErrorMessage error)
        {
            // Errors with a severity outside the set are dropped without notice.
            if (Severities.Contains(error.Severity))
            {
                Errors.Add(error);
            }
            return this;
        }

        public ErrorBuilder AddErrors<T>(ErrorsAndResult<T> errors) => AddErrors(errors.Errors);

        public ErrorBuilder AddErrors(IEnumerable<ErrorMessage> errors)
        {
            foreach (var e in errors)
            {
                AddError(e);
            }
            return this;
        }

        /// <summary>
        /// ErrorsAndResult copies the list, so errors added after Build do not change the result
        /// already built.
        /// </summary>
        public ErrorsAndResult<TResult> Build<TResult>(TResult result) => new(Errors, result);

        /// <summary>
        /// Pairs the error with the default value of TResult.
        /// </summary>
        public ErrorsAndResult<TResult> BuildError<TResult>(ErrorMessage error) => AddError(error).Build(default(TResult)!);
    }
}
