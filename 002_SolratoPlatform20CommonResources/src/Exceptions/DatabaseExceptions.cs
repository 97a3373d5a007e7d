using System;

namespace Solrato.Platform20.Common.Resources.Exceptions
{
    /// <summary>
    /// Thrown when a save meets a change another user made first (DAL.Data ContextExceptionHandling).
    /// </summary>
    public class DatabaseConcurrencyException : Exception
    {
        public DatabaseConcurrencyException(Exception innerException)
            : base("The item was changed or deleted by another user.", innerException)
        {
        }
    }

    /// <summary>
    /// Thrown when the database rejects an update.
    /// </summary>
    public class DatabaseUpdateFailedException : Exception
    {
        public DatabaseUpdateFailedException(Exception innerException)
            : base("The database update failed.", innerException)
        {
        }
    }

    /// <summary>
    /// Thrown when the user lacks the database rights for a change; Reason tells which.
    /// </summary>
    public class DatabaseUpdateFailedInsufficientRightsException : Exception
    {
        public DatabaseUpdateFailedInsufficientRightsException(Exception innerException)
            : base("You do not have sufficient rights.", innerException)
        {
        }

        public string Reason { get; set; }
    }

    /// <summary>
    /// Thrown when an item's name is already used; ItemFailed names the kind of item.
    /// </summary>
    public class DatabaseUpdateFailedNotUniqueNameException : Exception
    {
        public DatabaseUpdateFailedNotUniqueNameException(Exception innerException)
            : base("The name already exists.", innerException)
        {
        }

        public string MessageFailed { get; set; }

        public string ItemFailed { get; set; }

        /// <summary>
        /// The name after the colon of MessageFailed ("Name not unique:Run 1" gives "Run 1").
        /// </summary>
        public string ItemName()
        {
            var colon = MessageFailed?.IndexOf(':') ?? -1;
            return colon < 0 ? MessageFailed : MessageFailed.Substring(colon + 1).Trim();
        }
    }

    /// <summary>
    /// Thrown when a stored procedure or object the code calls is missing from the database.
    /// </summary>
    public class DatabaseStoredProcedureMissingException : Exception
    {
        public DatabaseStoredProcedureMissingException(Exception innerException)
            : base("A stored procedure is missing from the database.", innerException)
        {
        }
    }

    /// <summary>
    /// Thrown when a stored procedure fails; Reason holds the failure.
    /// </summary>
    public class DatabaseStoredProcedureFailedException : Exception
    {
        public DatabaseStoredProcedureFailedException(Exception innerException, string reason)
            : base(reason, innerException)
        {
            Reason = reason;
        }

        public string Reason { get; }
    }

    /// <summary>
    /// Thrown when the connection to the database is lost or cannot be made.
    /// </summary>
    public class DatabaseLostConnectionException : Exception
    {
        public DatabaseLostConnectionException(Exception innerException)
            : base("The connection to the database was lost.", innerException)
        {
        }

        public int ErrorCode { get; set; }

        public string InnerExceptionMessage { get; set; }
    }
}
