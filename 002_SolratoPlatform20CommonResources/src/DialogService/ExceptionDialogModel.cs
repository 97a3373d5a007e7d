/*
 * Turns an exception into three strings for the exception dialog: a one-line header naming the
 * exception type, its message, and a details text. The details list the source, type, message and
 * stack trace, then recurse down the InnerException chain. Each inner exception is numbered and
 * appended after its parent's block.
 */
namespace Solrato.Platform20.Common.Resources.DialogService
{
    #region Using Directives

    using System;
    using System.Text;
    using Solrato.Platform20.Common.DialogService;

    #endregion

    public class ExceptionDialogModel
    {
        /// <summary>
        /// exception must not be null, since the header and details read its type and message.
        /// </summary>
        public ExceptionDialogModel(Exception exception)
        {
            ExceptionHeader = GetExceptionHeader(exception);
            ExceptionDetails = GetExceptionDetails(exception, 0);
            ExceptionMessage = exception.Message;
        }

        public string ExceptionHeader { get; }

        public string ExceptionMessage { get; }

        public string ExceptionDetails { get; }

        private static string GetExceptionHeader(Exception ex)
        {
            var sb = new StringBuilder();

            sb.Append("An unhandled '");
            sb.Append(ex.GetType().FullName);
            sb.Append("' exception has occurred.");

            return sb.ToString();
        }

        private static string GetExceptionDetails(Exception ex, int innerExceptionLevel)
        {
            var sb = new StringBuilder();

            sb.AppendLine("Source: ");
            sb.AppendLine(ex.Source);

            sb.AppendLine();
            sb.AppendLine("Type: ");
            sb.AppendLine(ex.GetType().FullName);

            sb.AppendLine();
            sb.AppendLine("Message: ");
            sb.AppendLine(ex.Message);

            sb.AppendLine();
            sb.AppendLine("Stack trace:");
            sb.AppendLine(GetStackTrace(ex));


            sb.AppendLine(AppendInnerException(ex.InnerException, innerExceptionLevel));
            return sb.ToString();
        }

        /// <summary>
        /// StackTrace is null for an exception that was never thrown, which leaves just a line
        /// break here.
        /// </summary>
        private static string GetStackTrace(Exception ex)
        {
            var sb = new StringBuilder();
            sb.AppendLine(ex.StackTrace);

            return sb.ToString();
        }

        /// <summary>
        /// Returns empty at the end of the chain. The level is incremented before printing, so the
        /// top exception is level 0, its inner exception is labeled level 1, and the next one level
        /// 2. Only InnerException is followed, so an exception holding several inner exceptions
        /// shows just that one.
        /// </summary>
        private static string AppendInnerException(Exception ex, int innerExceptionLevel)
        {
            if (ex == null)
            {
                return string.Empty;
            }

            var sb = new StringBuilder();
            sb.AppendLine();
            sb.AppendLine();
            innerExceptionLevel++;
            sb.AppendLine(FormattableString.Invariant($"---Inner exception level {innerExceptionLevel} ---:"));
            sb.AppendLine(GetExceptionDetails(ex, innerExceptionLevel));
            return sb.ToString();
        }
    }
}
