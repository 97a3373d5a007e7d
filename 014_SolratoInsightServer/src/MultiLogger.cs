/*
 * Fans each log call out to several loggers in array order.
 */
using Solrato.Insight.Server.ApiPlugin;
using System;

namespace Solrato.Insight.Server
{
    public sealed class MultiLogger : ILogger
    {
        public MultiLogger(params ILogger[] loggers)
        {
            Loggers = loggers ?? throw new ArgumentNullException(nameof(loggers));
        }

        private ILogger[] Loggers { get; }

        /// <summary>
        /// Enabled if at least one logger accepts the level; an empty array reports false.
        /// </summary>
        public bool IsLevelEnabled(LogLevel level)
        {
            foreach (var logger in Loggers)
            {
                if (logger.IsLevelEnabled(level))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Forwards to every logger without checking levels first, leaving filtering to each one.
        /// </summary>
        public void Log(string message, LogLevel level = LogLevel.Info)
        {
            foreach (var logger in Loggers)
            {
                logger.Log(message, level);
            }
        }
    }
}
