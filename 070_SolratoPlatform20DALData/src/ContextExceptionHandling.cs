/*
 * Translates exceptions thrown during Entity Framework and SqlClient data access into the
 * platform's own database exception types. Callers pass their data work as a delegate to
 * CatchKnownExceptions, which turns a concurrency failure into DatabaseConcurrencyException. A
 * SqlException found directly, or one level down, is mapped by its error number, and a
 * DbUpdateException is mapped by the SqlException two levels inside it. The private Throw helpers
 * throw on every path, so control never returns from them. Anything else is rethrown unchanged,
 * after the optional callback has run.
 */
using System;
using System.Data.Entity.Infrastructure;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;

using Solrato.Platform20.Common.Resources.Exceptions;

namespace Solrato.Platform20.DAL.Data
{
    public static class ContextExceptionHandling
    {
        /// <summary>
        /// This is the reason text the rights mapping uses when the server message mentions delete;
        /// it is visible to the whole assembly, not only to this class.
        /// </summary>
        internal const string MissingDeleteRightsMessage = "You do not have the rights to delete items.";

        /// <summary>
        /// This overload passes no cleanup callback and otherwise behaves like the two-argument
        /// form.
        /// </summary>
        public static T CatchKnownExceptions<T>(Func<T> action)
        {
            return CatchKnownExceptions(action, null);
        }

        /// <summary>
        /// Runs action and returns its value. On failure, onException (which may be null) runs
        /// first, and then a mapped exception or the original one is thrown; the callback runs for
        /// every exception, including ones rethrown unmapped.
        /// </summary>
        public static T CatchKnownExceptions<T>(Func<T> action, Action onException)
        {
            try
            {
                return action();
            }
            catch (DbUpdateConcurrencyException exception)
            {
                // DbUpdateConcurrencyException derives from DbUpdateException, so it must be
                // caught in this earlier clause; in the general clause it would be mapped as an
                // update failure instead.
                if (onException != null)
                {
                    onException();
                }
                throw new DatabaseConcurrencyException(exception);
            }
            catch (Exception exception)
            {
                if (onException != null)
                {
                    onException();
                }
                // This check comes first, so an exception whose direct inner exception is a
                // SqlException gets the SQL number mapping, even when the outer exception is a
                // DbUpdateException.
                var exceptionAsSqlException = exception.InnerException as SqlException;
                if (exceptionAsSqlException != null)
                {
                    ThrowAppropriateSqlBasedException(exception, exceptionAsSqlException);
                }
                else
                {
                    // A bare SqlException is mapped the same way, with the SqlException itself
                    // passed as the outer exception.
                    var exceptionAsSqlException2 = exception as SqlException;
                    if (exceptionAsSqlException2 != null)
                    {
                        ThrowAppropriateSqlBasedException(exception, exceptionAsSqlException2);
                    }
                    else
                    {
                        var exceptionAsDbUpdateException = exception as DbUpdateException;
                        if (exceptionAsDbUpdateException != null)
                        {
                            ThrowAppropriateDatabaseException(exception, exceptionAsDbUpdateException);
                        }
                    }
                }
                // Reached only when none of the three checks matched, since every helper above
                // throws; the bare throw keeps the original stack trace.
                throw;
            }
        }

        private static void ThrowAppropriateDatabaseException(Exception exception, DbUpdateException exceptionAsDbUpdateException)
        {
            // The server error is looked for two levels down (the first inner exception, then its
            // inner exception); the null-conditional operator copes with a missing first level. If
            // no SqlException is found there, the result is a generic update failure.
            var sqlException = exceptionAsDbUpdateException.InnerException?.InnerException as SqlException;
            if (sqlException == null)
            {
                throw new DatabaseUpdateFailedException(exception);
            }
            // The order matters: the name check runs before the rights and duplicate key checks,
            // and any other number falls through to DatabaseUpdateFailedException.
            if (IsNameNotUniqueException(sqlException))
            {
                ThrowAppropriateNameNotUniqueException(exception, sqlException);
            }
            else if (IsInsufficientDatabaseRightsException(sqlException))
            {
                ThrowAppropriateDatabaseRightsException(exception, sqlException);
            }
            else if (IsDuplicateKeyException(sqlException))
            {
                // Numbers 2601 and 2627 are reported as a concurrency conflict, wrapping the
                // DbUpdateException rather than the outer exception.
                throw new DatabaseConcurrencyException(exceptionAsDbUpdateException);
            }
            else
            {
                throw new DatabaseUpdateFailedException(exception);
            }
        }

        private static void ThrowAppropriateDatabaseRightsException(Exception rootException, SqlException sqlException)
        {
            // The reason is picked by substring search of the lowercased server message, and each
            // later match overwrites an earlier one, so delete beats update, which beats insert.
            // For example, a message containing both "insert" and "delete" yields
            // MissingDeleteRightsMessage, while one containing neither keeps the generic text.
            var sqlMessageLower = sqlException.Message.ToLower(CultureInfo.CurrentCulture);
            var detailedReasonMessage = "You do not have sufficient rights.";
            if (sqlMessageLower.Contains("insert"))
            {
                detailedReasonMessage = "You do not have the rights to create new items.";
            }
            if (sqlMessageLower.Contains("update"))
            {
                detailedReasonMessage = "You do not have the rights to move, rename nor edit items.";
            }
            if (sqlMessageLower.Contains("delete"))
            {
                detailedReasonMessage = MissingDeleteRightsMessage;
            }
            throw new DatabaseUpdateFailedInsufficientRightsException(rootException)
            {
                Reason = detailedReasonMessage
            };
        }

        private static void ThrowAppropriateNameNotUniqueException(Exception rootException, SqlException sqlException)
        {
            // The raw server text is kept in MessageFailed, while the error State decides which
            // item kind is named in ItemFailed.
            var exception = new DatabaseUpdateFailedNotUniqueNameException(rootException)
            {
                MessageFailed = sqlException.Message
            };
            // States 1 through 7 each name one kind of item; for example, State 5 gives "Folder",
            // while 0 or 8 give "Unknown".
            switch (sqlException.State)
            {
                case 1: exception.ItemFailed = "Method"; break;
                case 2: exception.ItemFailed = "Run"; break;
                case 3: exception.ItemFailed = "Evaluation"; break;
                case 4: exception.ItemFailed = "EvaluationMethod"; break;
                case 5: exception.ItemFailed = "Folder"; break;
                case 6: exception.ItemFailed = "PublishedFolder"; break;
                case 7: exception.ItemFailed = "PublishedProcedure"; break;
                default: exception.ItemFailed = "Unknown"; break;
            }
            throw exception;
        }

        private static bool IsDuplicateKeyException(SqlException test)
        {
            return test.Number == 2601 || test.Number == 2627;
        }

        internal static bool IsInsufficientDatabaseRightsException(SqlException test)
        {
            return test.Number == 229 || test.Number == 230;
        }

        private static bool IsNameNotUniqueException(SqlException test)
        {
            return test.Number == 51000;
        }

        /// <summary>
        /// For work that returns nothing, the action is wrapped in a function that returns 0, so
        /// the generic path is reused with no cleanup callback.
        /// </summary>
        public static void CatchKnownExceptions(Action action)
        {
            CatchKnownExceptions(() =>
            {
                action();
                return 0;
            });
        }

        private static void ThrowAppropriateSqlBasedException(Exception outerException, SqlException sqlException)
        {
            // Always throws. The numbers in the array become
            // DatabaseStoredProcedureMissingException, the switch cases become
            // DatabaseStoredProcedureFailedException with a fixed message, and every other number
            // becomes DatabaseLostConnectionException.
            var sqlExceptionNumber = sqlException.Number;
            var customExceptionMessage = "";
            if (new[] { 2812, 4629, 15019, 15326, 21343 }.Contains(sqlExceptionNumber))
            {
                throw new DatabaseStoredProcedureMissingException(sqlException);
            }
            else
            {
                switch (sqlExceptionNumber)
                {
                    case 7213:
                        customExceptionMessage = "Failed to pass parameters to stored procedure";
                        break;
                    case 8415:
                    case 28087:
                        customExceptionMessage = "Stored procedure transaction failed";
                        break;
                    case 9614:
                    case 9620:
                    case 9653:
                    case 9717:
                    case 15432:
                        customExceptionMessage = "Stored procedure is invalid";
                        break;
                    case 14045:
                    case 20587:
                        customExceptionMessage = "Stored procedure parameter is invalid";
                        break;
                    case 17753:
                        customExceptionMessage = "Stored procedure failed due to insufficient memory";
                        break;
                    case 18002:
                        customExceptionMessage = "Exception while running stored procedure";
                        break;
                    default:
                        // Any number not listed above ends up here, so it is reported as a lost
                        // connection that carries the SqlException's ErrorCode and message.
                        throw new DatabaseLostConnectionException(outerException)
                        {
                            ErrorCode = sqlException.ErrorCode,
                            InnerExceptionMessage = sqlException.Message
                        };
                }
                // Reached only from the switch cases that set a message; this exception wraps the
                // outer exception, while the missing-procedure branch wraps the SqlException.
                throw new DatabaseStoredProcedureFailedException(outerException, customExceptionMessage);
            }
        }
    }
}
