/*
 * Writes an exception to the log with its source, full text, inner exception and the application's
 * file version. The importing constructor takes its logger from the ILogHandler found through the
 * service locator. The parameterless one configures log4net from the log4net config section
 * itself. A failure while logging is caught and logged again in short form.
 */
using System;
using System.Configuration;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Xml;
using Solrato.Platform20.Common.AppFileVersionInfo;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.Services;
using System.ComponentModel.Composition;
using log4net;
using log4net.Config;

namespace Solrato.Platform20.Common.ExceptionManagement
{
    [Export(typeof(IExceptionHandler))]
    public class ExceptionHandler : IExceptionHandler
    {
        [ImportingConstructor()]
        public ExceptionHandler(IServiceLocator serviceLocator)
        {
            ServiceLocator = serviceLocator;
            Logger = ServiceLocator.GetExportedValue<ILogHandler>().GetLogger(GetType());
        }

        /// <summary>
        /// ExceptionManager uses this constructor when no service locator or handler is available.
        /// </summary>
        public ExceptionHandler()
        {
            XmlConfigurator.Configure((XmlElement)ConfigurationManager.GetSection("log4net"));
            Logger = new Log4NetLogger(log4net.LogManager.GetLogger(GetType()));
        }

        private IServiceLocator ServiceLocator { get; set; }

        private ILogger Logger { get; set; }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Will catch the raised exception even if the logging fails which we want to have since this is a exception handler.")]
        public void LogException(Exception exception)
        {
            // Kept before the try so the fallback message still has the original text. For a null
            // exception it is empty, and FullExceptionDump then throws, which sends the call to
            // the catch.
            var originalException = exception?.Message ?? string.Empty;
         

            try
            {
                Logger.Error(FullExceptionDump(exception) + GetAppVersion());
            }
            catch (Exception ex)
            {
                Logger?.Error(ex + " OriginalException: " + originalException + GetAppVersion());
            }
        }

        private static string GetAppVersion()
        {
            // Appends a tab, then ver and the assembly file version, formatted with the invariant
            // culture.
            return FormattableString.Invariant($"\tver { AppVersionReader.FileVersionInfo.FileVersion }");
        }

        private static string FullExceptionDump(Exception e)
        {
            var builder = new StringBuilder();
            builder.Append("Source: ");
            builder.Append(e.Source);
            builder.Append(" - ");
            builder.Append(e);
            if (e.InnerException != null)
            {
                builder.Append(" Inner exception: ");
                builder.Append(e.InnerException);
            }
            return builder.ToString();
        }
    }
}
