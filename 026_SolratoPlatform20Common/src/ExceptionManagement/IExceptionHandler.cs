using System;

namespace Solrato.Platform20.Common.ExceptionManagement
{
    /// <summary>
    /// Interface for handling unhandled exception
    /// </summary>
    public interface IExceptionHandler
    {
        /// <summary>
        /// Receives unhandled exceptions for logging.
        /// </summary>
        void LogException(Exception exception);
    }
}
