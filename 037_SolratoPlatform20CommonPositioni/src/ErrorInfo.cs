/*
 * Pairs a user-facing error message with an error type and a flag telling whether the message
 * already includes its own header.
 */
namespace Solrato.Platform20.Common.Positioning
{
    public class ErrorInfo
    {
        public ErrorInfo(string errorMessage, ErrorType errorType)
        {
            this.ErrorType = errorType;
            this.ErrorMessage = errorMessage;
        }

        /// <summary>
        /// Constructors without a type argument set UnknownError. Those without the flag leave
        /// IsHeaderIncludedInErrorMessage false.
        /// </summary>
        public ErrorInfo(string errorMessage)
        {
            this.ErrorMessage = errorMessage;
            this.ErrorType = ErrorType.UnknownError;
        }

        public ErrorInfo(string errorMessage, bool isHeaderIncluded)
        {
            this.ErrorMessage = errorMessage;
            this.IsHeaderIncludedInErrorMessage = isHeaderIncluded;
            this.ErrorType = ErrorType.UnknownError;
        }

        public ErrorInfo(string errorMessage, bool isHeaderIncluded, ErrorType errorType)
        {
            this.ErrorMessage = errorMessage;
            this.IsHeaderIncludedInErrorMessage = isHeaderIncluded;
            this.ErrorType = errorType;
        }
        public bool IsHeaderIncludedInErrorMessage { get; }

        public string ErrorMessage { get; }

        /// <summary>
        /// ErrorType is the only part that can be changed after construction.
        /// </summary>
        public ErrorType ErrorType { get; set; }
    }
}
