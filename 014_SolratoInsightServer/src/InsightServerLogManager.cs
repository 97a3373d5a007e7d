/*
 * Adapts two file-level loggers to the platform logging interface. Both are combined in a
 * MultiLogger behind one LoggerImpl, and that single instance is returned for every type or logger
 * name, so all callers share the same sinks and filters. LoggerImpl maps each severity method to a
 * LogLevel and hands every message to both loggers. Each of those loggers then decides by its own
 * filter whether to write the message.
 */
using Solrato.Insight.Server.ApiPlugin;
using Solrato.Platform20.Common.Extensions;
using System;
using ILogger = Solrato.Insight.Server.ApiPlugin.ILogger;
using ILogHandler = Solrato.Platform20.Common.Logging.ILogHandler;

namespace Solrato.Insight.Server
{
    public sealed class InsightServerLogManager : ILogHandler
    {
        public InsightServerLogManager(ILogger common, ILogger error)
        {
            Common = common ?? throw new ArgumentNullException(nameof(common));
            Error = error ?? throw new ArgumentNullException(nameof(error));

            Logger = new LoggerImpl(new MultiLogger(Common, Error));
        }

        private ILogger Common { get; }

        private ILogger Error { get; }

        private LoggerImpl Logger { get; }

        public Platform20.Common.Logging.ILogger GetLogger(Type type)
        {
            // The type is ignored, so there is no per-class logger or category.
            return Logger;
        }

        public Platform20.Common.Logging.ILogger GetLogger(string loggerName)
        {
            return Logger;
        }

        private sealed class LoggerImpl : Platform20.Common.Logging.ILogger
        {
            public LoggerImpl(ILogger log)
            {
                CommonLog = log;
            }

            private ILogger CommonLog { get; }

            /// <summary>
            /// True when either wrapped logger accepts the level, because MultiLogger reports a
            /// level as enabled if any of its loggers does.
            /// </summary>
            public bool IsDebugEnabled => CommonLog.IsLevelEnabled(LogLevel.Debug);

            public bool IsInfoEnabled => CommonLog.IsLevelEnabled(LogLevel.Info);

            public bool IsWarnEnabled => CommonLog.IsLevelEnabled(LogLevel.Warning);

            public bool IsErrorEnabled => CommonLog.IsLevelEnabled(LogLevel.Error);

            /// <summary>
            /// Fatal corresponds to LogLevel.Fatal.
            /// </summary>
            public bool IsFatalEnabled => CommonLog.IsLevelEnabled(LogLevel.Fatal);

            public void Debug(object message)
            {
                Log(CommonLog, message, LogLevel.Debug);
            }

            public void Info(object message)
            {
                Log(CommonLog, message, LogLevel.Info);
            }

            public void Warn(object message)
            {
                Log(CommonLog, message, LogLevel.Warning);
            }

            public void Error(object message)
            {
                Log(CommonLog, message, LogLevel.Error);
            }

            public void Fatal(object message)
            {
                Log(CommonLog, message, LogLevel.Fatal);
            }

            private static void Log(ILogger log, object message, LogLevel level)
            {
                // Null messages are dropped without writing anything.
                if (message == null)
                {
                    return;
                }

                if (message is Exception exception)
                {
                    // Exceptions are written as their message chain, including inner exception
                    // messages, followed by a newline and the outer exception's stack trace.
                    log.Log(exception.GetMessageIncludingInnerExceptionMessages() + Environment.NewLine + exception.StackTrace, level);
                }
                else
                {
                    log.Log(message.ToString(), level);
                }
            }
        }
    }
}
