/*
 * Holds the single logger that chart code writes to, such as the Debug calls in the legend
 * classes. Logger stays null until AssignLogger is called, so AssignLogger must run before any
 * code logs through it.
 */
using System;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Static class of logger
    /// </summary>
    public static class LoggerProvider
    {
        public static ILogger Logger  { get; private set; }
    

        public static void AssignLogger(ILogger customLogger)
        {
            // Passing null installs a NullLogger, so after any call to this method Logger is never
            // null.
            Logger = customLogger??new NullLogger();
        }


    }

    /// <summary>
    /// Discards every message at every level; IsDebugEnabled reports true while the other level
    /// checks report false.
    /// </summary>
    internal class NullLogger:ILogger
    {
        public bool IsDebugEnabled
        {
            get { return true; }
        }

        public bool IsInfoEnabled
        {
            get { return false; }
        }

        public bool IsWarnEnabled
        {
            get { return false; }
        }

        public bool IsErrorEnabled
        {
            get { return false; }
        }

        public bool IsFatalEnabled
        {
            get { return false; }
        }

        public void Debug(object message)
        {
            
        }

        public void Debug(object message, Exception exception)
        {
            
        }

        public void Info(object message)
        {
            
        }

        public void Info(object message, Exception exception)
        {
            
        }

        public void Warn(object message)
        {
            
        }

        public void Warn(object message, Exception exception)
        {
            
        }

        public void Error(object message)
        {
            
        }

        public void Error(object message, Exception exception)
        {
            
        }

        public void Fatal(object message)
        {
            
        }

        public void Fatal(object message, Exception exception)
        {
            
        }
    }
}
