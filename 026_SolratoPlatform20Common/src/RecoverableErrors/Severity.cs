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
        Exception
    }
}
