/*
 * Wraps a lower-level exception with a message, passing both unchanged to SystemException.
 */
using System;

namespace Solrato.Platform20.DAL.Data.Service
{
    public class DatabaseException : SystemException
    {
        public DatabaseException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
