using System;

namespace Solrato.Platform20.Common.Resources.Exceptions
{
    /// <summary>
    /// Thrown when printing a document fails.
    /// </summary>
    public class PrintFactoryException : Exception
    {
        public PrintFactoryException(Exception innerException, string message)
            : base(message, innerException)
        {
        }
    }
}
