using System;
using System.ComponentModel.Composition;
using System.Configuration;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Solrato.Platform20.Common.ProgramData;
using Solrato.Platform20.Common.Services;

namespace Solrato.Platform20.Common.Logging
{
    /// <summary>
    ///     Singleton
    /// </summary>
    [Export]
    public class LogManager
    {
        /// <summary>
        /// Shared by all instances: creating a LogManager through MEF sets the static locator used
        /// by Instance.
        /// </summary>
        [Import]
        private static IServiceLocator? _serviceLocator;
        private static ILogHandler? _handler;

        [ImportingConstructor]
        public LogManager(IServiceLocator? serviceLocator)
        {
            _serviceLocator = serviceLocator;
        }

        public static ILogHandler Instance
        {
            get
            {
                // With a locator the handler is fetched again on every access, so a handler set
                // for tests is replaced when a locator exists.
                if (_serviceLocator != null)
                {
                    _handler = _serviceLocator.GetExportedValue<ILogHandler>();

                    // worst case: no MefContext and no Log handler explicitely set 
                    if (_handler == null)
                    {
                        _handler = new Log4NetLogHandler();
                    }
                    return _handler;
                }
                else
                {
                    // worst case: no MefContext and no Log handler explicitely set 
                    if (_handler == null)
                    {
                        _handler = new Log4NetLogHandler();
                    }
                    return _handler;
                }
            }
        }

        /// <summary>
        /// Creates a logger for the contextual class. the object is passed for the compiler to determine 
        /// the generic type (kind of tricky stuff)
        /// </summary>
        /// <typeparam name="T">The type of the parameter.</typeparam>
        /// <param name="sameAsTypeParameter">The same as type.</param>
        /// <returns>a loger for the type of sameAsTypeParameter</returns>
        public static ILogger GetLogger<T>(T sameAsTypeParameter)
        {
            // Uses the runtime type, so a derived instance gets a logger named after the derived
            // class; a null argument throws.
            return Instance.GetLogger(sameAsTypeParameter!.GetType());
        }

        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter", Justification="This is a must for static classes and static loggers.")]
        public static ILogger GetLogger<T>()
        {
            return Instance.GetLogger(typeof(T));
        }

        /// <summary>
        /// Not thread safe
        /// </summary>        
        public static void SetSingletonLogManagerForTest(ILogHandler useLogHandler)
        {
            _handler = useLogHandler;
        }

        public static string LogFilesFolder()
        {
            string? logPath = ConfigurationManager.AppSettings["LogFilesFolderControl"];
            if (logPath != null)
            {
                // Environment variables are expanded and trailing separators removed, so
                // "%TEMP%\Logs\" becomes the expanded path without the final backslash.
                return Environment.ExpandEnvironmentVariables(logPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            }
            return Folders.ControlSoftware();
        }
    }
}
