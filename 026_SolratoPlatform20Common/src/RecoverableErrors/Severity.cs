namespace Solrato.Platform20.Common.RecoverableErrors
{
    public enum Severity
    {
        /// <summary>
        /// Ordered from least to most severe.
        /// </summary>
        Debug,
        Info,
        Warning,
        Error,
        Exception,

        /// <summary>
        /// A critical error is reported as an exception is.
        /// </summary>
        Critical = Exception
    }
}
