#region Using directives

using System;

#endregion

#pragma warning disable CS1591
namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// This interface represents methods and events for class that can be used as Logger by Intellichart.
    /// </summary>
    public interface ILogger
    {
        #region Defination(s)

        /// <summary>
        /// This Property defines whether the Log Level is set to Debug or not
        /// </summary>
        bool IsDebugEnabled
        {
            // Check the matching Is*Enabled flag before building a costly message, so the work is
            // skipped when that level is off.
            get;
        }

        /// <summary>
        /// This Property defines whether the Log Level is set to Info or not
        /// </summary>
        bool IsInfoEnabled
        {
            get;
        }

        /// <summary>
        /// This Property defines whether the Log Level is set to Warn or not
        /// </summary>
        bool IsWarnEnabled
        {
            get;
        }

        /// <summary>
        /// This Property defines whether the Log Level is set to Error or not
        /// </summary>
        bool IsErrorEnabled
        {
            get;
        }

        /// <summary>
        /// This Property defines whether the Log Level is set to Fatal or not
        /// </summary>
        bool IsFatalEnabled
        {
            get;
        }

        #endregion

        #region Method(s)

        /// <summary>
        /// Each level has a message-only overload and one that also takes an exception.
        /// </summary>
        void Debug(object message);
        void Debug(object message, Exception exception);

        #endregion

        #region Method(s)

        void Info(object message);
        void Info(object message, Exception exception);

        #endregion

        #region Method(s)

        void Warn(object message);
        void Warn(object message, Exception exception);

        #endregion

        #region Method(s)

        void Error(object message);
        void Error(object message, Exception exception);

        #endregion

        #region Method(s)

        void Fatal(object message);
        void Fatal(object message, Exception exception);

        #endregion
    }
}
