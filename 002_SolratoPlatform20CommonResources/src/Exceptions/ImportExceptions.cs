using System;

namespace Solrato.Platform20.Common.Resources.Exceptions
{
    /// <summary>
    /// Reports an import that ran into a database timeout.
    /// </summary>
    public class DatabaseImportTimeoutException : Exception
    {
        public DatabaseImportTimeoutException(Exception innerException)
            : base("The import timed out in the database.", innerException)
        {
        }
    }

    /// <summary>
    /// Reports an export file that could not be decrypted.
    /// </summary>
    public class OpenFileCryptographicException : Exception
    {
        public OpenFileCryptographicException(Exception innerException)
            : base("The file could not be decrypted. It is damaged or no export file.", innerException)
        {
        }
    }

    /// <summary>
    /// Reports a file saved in a version that cannot be opened.
    /// </summary>
    public class OpenFileVersionMismatchException : Exception
    {
    }

    /// <summary>
    /// Thrown when a name the user entered is not allowed.
    /// </summary>
    public class InvalidItemNameException : Exception
    {
        public InvalidItemNameException(string itemName, string message)
            : base(message)
        {
        }
    }
}
