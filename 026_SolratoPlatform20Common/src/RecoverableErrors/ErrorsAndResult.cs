/*
 * Pairs a result with any number of ErrorMessage entries, where any entry of any severity counts
 * as an error for HasErrors and the conversions. The companion static class merges several such
 * pairs into one.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.RecoverableErrors
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Performance", "CA1815:Override equals and operator equals on value types",
        Justification = "This struct is never compared")]
    public readonly struct ErrorsAndResult<TResult>
    {
        /// <summary>
        /// Nullable because default(ErrorsAndResult) never runs a constructor; Errors then treats
        /// the missing list as empty.
        /// </summary>
        private readonly IEnumerable<ErrorMessage>? _errors;

        public ErrorsAndResult(TResult result)
            : this(Enumerable.Empty<ErrorMessage>(), result) { }

        public ErrorsAndResult(ErrorMessage error)
            : this(new[] { error }, default!) { }

        public ErrorsAndResult(IEnumerable<ErrorMessage> errors)
            : this(errors, default!) { }

        public ErrorsAndResult(IEnumerable<ErrorMessage> errors, TResult result)
        {
            // Copies the sequence with ToList, so later changes to the source list do not show
            // here.
            _errors = errors?.ToList() ?? throw new ArgumentNullException(nameof(errors));
            Result = result;
        }

        public IEnumerable<ErrorMessage> Errors => _errors ?? Enumerable.Empty<ErrorMessage>();

        public TResult Result { get; }

        public bool HasErrors => Errors.Any();

        public IEnumerable<ErrorMessage> GetForSeverity(Severity severity) => Errors.Where(err => err.Severity == severity);

        /// <summary>
        /// Each entry uses ErrorMessage.ToString, one per line, such as "Warning: text".
        /// </summary>
        public string GetErrorText() => string.Join(Environment.NewLine, Errors);

        public bool HasAnyOfSeverity(Severity severity) => GetForSeverity(severity).Any();

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Design", "CA1065:Do not raise exceptions in unexpected locations",
            Justification = "This is a built-in defense")]
        public static implicit operator TResult(ErrorsAndResult<TResult> errors)
        {
            if (!errors.HasErrors)
            {
                return errors.Result;
            }
            throw new InvalidCastException("There are errors");
        }

        /// <summary>
        /// True only when there are no entries at all.
        /// </summary>
        public static implicit operator bool(ErrorsAndResult<TResult> errors) => !errors.HasErrors;

        public static implicit operator ErrorsAndResult<TResult>(TResult value) => new(Enumerable.Empty<ErrorMessage>(), value);
    }

    public static class ErrorsAndResult
    {
        /// <summary>
        /// Every error from every input is kept, because the builder accepts all severities, while
        /// the filter is applied to results only. For inputs (error E, result 1) and (no errors,
        /// result 2) with a filter that keeps even numbers, the merged value holds E and the list
        /// [2].
        /// </summary>
        public static ErrorsAndResult<IEnumerable<TResult>> MergeErrorsAndResults<TResult>(this IEnumerable<ErrorsAndResult<TResult>> enumerable, Predicate<TResult> filter)
        {
            var builder = new ErrorBuilder();
            var results = new List<TResult>();
            foreach (var combo in enumerable)
            {
                builder.AddErrors(combo);
                if (filter(combo.Result))
                {
                    results.Add(combo.Result);
                }
            }
            return builder.Build<IEnumerable<TResult>>(results);
        }
    }
}
