/*
 * Holds either an error or a result, with IsSuccessful telling which one; the unused side is left
 * at its default value. Implicit conversions build an instance from either side, and convert it
 * back to bool, TResult or TError.
 */
namespace Solrato.Platform20.Common.RecoverableErrors
{
    public readonly struct ErrorOrResult<TError, TResult>
    {
        public ErrorOrResult(TResult result)
            : this(default!, result, true) { }

        public ErrorOrResult(TError error)
            : this(error, default!, false) { }

        private ErrorOrResult(TError error, TResult result, bool successful)
        {
            Error = error;
            Result = result;
            IsSuccessful = successful;
        }

        public TError Error { get; }

        public TResult Result { get; }

        public bool IsSuccessful { get; }

        public bool IsError => !IsSuccessful;

        public static implicit operator bool(ErrorOrResult<TError, TResult> err) => err.IsSuccessful;
        /// <summary>
        /// No success check is made here, so an error instance yields the default TResult.
        /// </summary>
        public static implicit operator TResult(ErrorOrResult<TError, TResult> err) => err.Result;
        public static implicit operator TError(ErrorOrResult<TError, TResult> err) => err.Error;
        public static implicit operator ErrorOrResult<TError, TResult>(TResult result) => new(result);
        public static implicit operator ErrorOrResult<TError, TResult>(TError error) => new(error);
    }
}
